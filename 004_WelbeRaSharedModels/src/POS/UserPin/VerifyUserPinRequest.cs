namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Checks one user's PIN, with no branch attached.
/// </summary>
public class VerifyUserPinRequest
{
    public Guid UserId { get; set; }
    public string Pin { get; set; } = null!;
}
