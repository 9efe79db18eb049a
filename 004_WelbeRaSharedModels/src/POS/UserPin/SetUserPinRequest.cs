namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Sets the PIN of the user given by UserId, with no password or current PIN.
/// </summary>
public class SetUserPinRequest
{
    public Guid UserId { get; set; }
    public string Pin { get; set; } = null!;
}
