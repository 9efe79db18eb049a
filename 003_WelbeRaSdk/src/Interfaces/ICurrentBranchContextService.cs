using WelbeRa.Shared.Models.Common.UserBranches;

namespace WelbeRa.Sdk.Interfaces;

/// <summary>
/// Service for managing current branch context and user branch access
/// </summary>
public interface ICurrentBranchContextService
{
    /// <summary>
    /// Gets the current branch ID
    /// </summary>
    string? BranchId { get; }

    /// <summary>
    /// Gets the current branch name
    /// </summary>
    string? BranchName { get; }

    /// <summary>
    /// Gets the currency symbol for the current branch
    /// </summary>
    string CurrencySymbol { get; }

    /// <summary>
    /// Gets the currency decimal places for the current branch
    /// </summary>
    int CurrencyDecimalPlaces { get; }

    /// <summary>
    /// Gets whether the user has branch context
    /// </summary>
    bool HasBranchContext { get; }

    /// <summary>
    /// Gets all branches available to a specific user
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <returns>Collection of branch selection DTOs</returns>
    Task<IEnumerable<BranchSelectionDto>> GetUserBranchesAsync(Guid userId);

    /// <summary>
    /// Gets active branches available to a specific user
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <returns>Collection of active branch selection DTOs</returns>
    Task<IEnumerable<BranchSelectionDto>> GetActiveUserBranchesAsync(Guid userId);

    /// <summary>
    /// Gets the default branch for a user
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <returns>Default branch or null if none exists</returns>
    Task<BranchSelectionDto?> GetDefaultBranchAsync(Guid userId);

    /// <summary>
    /// Gets the count of branches assigned to a user
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <returns>Number of branches</returns>
    Task<int> GetUserBranchCountAsync(Guid userId);

    /// <summary>
    /// Checks if user has multiple branch assignments
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <returns>True if user has multiple branches</returns>
    Task<bool> HasMultipleBranchesAsync(Guid userId);

    /// <summary>
    /// Sets the current branch context
    /// </summary>
    /// <param name="branchId">Branch ID</param>
    /// <param name="branchName">Branch name (optional)</param>
    /// <param name="currencySymbol">Currency symbol (optional)</param>
    Task SetCurrentBranchAsync(string branchId, string? branchName = null, string? currencySymbol = null);

    /// <summary>
    /// Validates if a user has access to a specific branch
    /// </summary>
    /// <param name="userId">User ID</param>
    /// <param name="branchId">Branch ID</param>
    /// <returns>True if user has access</returns>
    Task<bool> ValidateBranchAccessAsync(Guid userId, string branchId);

    /// <summary>
    /// Clears the current branch context
    /// </summary>
    Task ClearCurrentBranchAsync();
}
