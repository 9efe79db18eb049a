namespace WelbeRa.Shared.Models.Common.UserBranches;

/// <summary>
/// Gives a user access to a branch.
/// </summary>
public class AssignUserToBranchRequest
{
}
