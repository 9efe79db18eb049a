namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Checks one user's PIN within a given branch.
/// </summary>
public class VerifyManagerPinRequest
{
    public Guid UserId { get; set; }
    public Guid BranchId { get; set; }
    public string Pin { get; set; } = null!;
}
