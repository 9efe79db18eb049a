namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Reports a user's PIN state; HasPin and the nullable times let a user with no PIN be described.
/// </summary>
public class UserPinStatusDto
{
    public bool HasPin { get; set; }
    public bool IsActive { get; set; }
    public bool IsLocked { get; set; }
    public DateTime? LastChangedAt { get; set; }
    public DateTime? LastUsedAt { get; set; }
    public int FailedAttempts { get; set; }
    public DateTime? LockoutEnd { get; set; }
}
