using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.UserBranches;

namespace WelbeRa.Sdk.Interfaces;

/// <summary>
/// Provides branch selection and validation services for users.
/// Handles user-branch relationship management and access control.
/// </summary>
public interface IUserBranchClient
{
    /// <summary>
    /// Retrieves all branches accessible to a specific user.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing collection of user's accessible branches</returns>
    Task<Result<List<BranchSelectionDto>>> GetUserBranchesAsync(Guid userId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves only active branches accessible to a specific user.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing collection of user's active accessible branches</returns>
    Task<Result<List<BranchSelectionDto>>> GetActiveUserBranchesAsync(Guid userId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves the default branch assigned to a user.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing the user's default branch or null if none found</returns>
    Task<Result<BranchSelectionDto?>> GetDefaultBranchAsync(Guid userId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Assigns a user to a branch with specified default status.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="request">Assignment details including branch ID and default status</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing the created or updated assignment</returns>
    Task<Result<UserBranchAssignmentDto?>> AssignUserToBranchAsync(Guid userId, AssignUserToBranchRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes a user's assignment from a specific branch.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="branchId">Unique identifier of the branch to remove assignment from</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing true if removal successful</returns>
    Task<Result<bool>> RemoveUserFromBranchAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets a specific branch as the user's default branch.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="branchId">Unique identifier of the branch to set as default</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing true if default branch set successfully</returns>
    Task<Result<bool>> SetDefaultBranchAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Validates whether a user has access to a specific branch.
    /// </summary>
    /// <param name="userId">Unique identifier of the user</param>
    /// <param name="branchId">Unique identifier of the branch to validate access for</param>
    /// <param name="cancellationToken">Token to monitor for cancellation requests</param>
    /// <returns>Result containing true if user has access, false otherwise</returns>
    Task<Result<bool>> ValidateUserBranchAccessAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default);
}
