/*
 * Describes a user's PIN record without the PIN itself. It covers active and lockout state, failed
 * attempts, last use and change times, and whether a change is required.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.UserPin;

public class UserPinDto : AuditableDto
{
    public Guid UserId { get; set; }
    public string? UserName { get; set; }
    public bool IsActive { get; set; }
    public int FailedAttempts { get; set; }
    public bool IsLocked { get; set; }
    public DateTime? LockoutEnd { get; set; }
    public DateTime? LastUsedAt { get; set; }
    public DateTime PinChangedAt { get; set; }
    public bool RequirePinChange { get; set; }
}
