namespace WelbeRa.Shared.Models.POS.UserPin;

/// <summary>
/// Pairs a branch manager's user id with an optional display name.
/// </summary>
public class BranchManagerDto
{
    public Guid UserId { get; set; }
    public string? FullName { get; set; }
}
