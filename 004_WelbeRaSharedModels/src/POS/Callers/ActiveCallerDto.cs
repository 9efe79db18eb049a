namespace WelbeRa.Shared.Models.POS.Callers;

/// <summary>
/// Represents an active POS user (caller) who is currently clocked in on a cash drawer.
/// Returned by <c>GET /api/cash-drawers/active-users?branchId={branchId}</c>.
/// </summary>
public class ActiveCallerDto
{
    /// <summary>
    /// The User's ID, which also serves as the AssignedEmployeeId on the cash drawer
    /// since the POS client logs in as the staff member directly.
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// Full display name of the logged-in user.
    /// </summary>
    public string FullName { get; set; } = default!;
}
