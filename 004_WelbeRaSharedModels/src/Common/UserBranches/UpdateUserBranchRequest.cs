/*
 * Updates one user-branch assignment by Id, setting its user, branch, default flag and active
 * flag.
 */
namespace WelbeRa.Shared.Models.Common.UserBranches;

public class UpdateUserBranchRequest
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid BranchId { get; set; }
    public bool IsDefault { get; set; }
    public bool IsActive { get; set; }
}
