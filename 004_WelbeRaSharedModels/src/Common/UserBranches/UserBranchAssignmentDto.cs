using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Models.Common.Branches;
using WelbeRa.Shared.Models.Users;

namespace WelbeRa.Shared.Models.Common.UserBranches;

/// <summary>
/// DTO representing a user-branch assignment for display and data transfer
/// </summary>
public class UserBranchAssignmentDto : AuditableDto
{
    public Guid UserId { get; set; }
    public Guid BranchId { get; set; }
    public bool IsDefault { get; set; }
    public bool IsActive { get; set; }
    
    /// <summary>
    /// Expanded user information (populated by service layer)
    /// </summary>
    public UserDto? User { get; set; }
    
    /// <summary>
    /// Expanded branch information (populated by service layer)
    /// </summary>
    public BranchDto? Branch { get; set; }

    /// <summary>
    /// User display text (username or display name)
    /// </summary>
    public string DisplayText => User?.DisplayName + " - " + Branch?.Name;
    
    /// <summary>
    /// Status display text
    /// </summary>
    public string StatusText => !IsActive ? "Inactive" : !IsDefault ? "Active" : "Default";
}
