/*
 * Lists staff who can clock in, and carries two ways to prove identity: a known user's password,
 * or email, password and branch.
 */
namespace WelbeRa.Shared.Models.POS.UserPin;

public class ClockInStaffDto
{
    public Guid UserId { get; set; }
    public string? FullName { get; set; }
    public string? AvatarUrl { get; set; }
    public bool HasPin { get; set; }
    /// <summary>
    /// Defaults to true, so self clock-in stays allowed unless the sender sets it false.
    /// </summary>
    public bool CanSelfClockIn { get; set; } = true;
    public string? RoleCode { get; set; }
}

public class VerifyPasswordForClockInRequest
{
    public Guid UserId { get; set; }
    public string Password { get; set; } = null!;
}

public class ClockInWithCredentialsRequest
{
    public string Email { get; set; } = null!;
    public string Password { get; set; } = null!;
    public Guid BranchId { get; set; }
}
