namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Gives a PIN check's outcome with a nullable user, an error message, the lockout flag, attempts
/// left and manager role.
/// </summary>
public class ValidateUserPinResponse
{
    public bool IsValid { get; set; }
    public Guid? UserId { get; set; }
    public string? UserName { get; set; }
    public string? ErrorMessage { get; set; }
    public bool IsLocked { get; set; }
    public int RemainingAttempts { get; set; }
    public bool HasManagerRole { get; set; }
}
