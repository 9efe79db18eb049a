/*
 * Holds a tenant's account-security settings plus audit fields. These cover random passwords,
 * forced change, email activation, lockout after failed attempts, password expiry and complexity.
 */
namespace WelbeRa.Shared.Models.TenantSettings;

public class TenantSettingsDto
{
    public Guid Id { get; set; }
    public string? TenantId { get; set; }
    public bool EnableRandomPassword { get; set; }
    public bool EnableForcePasswordChange { get; set; }
    public bool EnableEmailActivation { get; set; }
    public bool EnableUserLockout { get; set; }
    /// <summary>
    /// These counts are plain ints with no range checks in this type, so 0 or negative values pass
    /// through as sent.
    /// </summary>
    public int MaxFailedAccessAttempts { get; set; }
    public int LockoutTimeInMinutes { get; set; }
    public int PasswordExpiryDays { get; set; }
    public int MinimumPasswordLength { get; set; }
    public bool RequireUppercase { get; set; }
    public bool RequireLowercase { get; set; }
    public bool RequireDigit { get; set; }
    public bool RequireSpecialCharacter { get; set; }
    public DateTime CreatedOn { get; set; }
    public string? CreatedBy { get; set; }
    public DateTime? LastModifiedOn { get; set; }
    public string? LastModifiedBy { get; set; }
}
