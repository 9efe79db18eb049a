namespace WelbeRa.Shared.Models.Common.UserBranches;

/// <summary>
/// A branch a user may work in, as offered for selection.
/// </summary>
public class BranchSelectionDto
{
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;
}
