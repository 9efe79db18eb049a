namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Carries only a PIN, with no user id, for validation.
/// </summary>
public class ValidateUserPinRequest
{
    public string Pin { get; set; } = null!;
}
