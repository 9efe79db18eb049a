/*
 * Extends the generic branch entity client with lookup by code, reading and setting a default
 * branch, and a paged listing filtered by search text, active state and tenant.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.Branches;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// API client interface for Branch management endpoints.
/// </summary>
public interface IBranchClient : IEntityClient<BranchDto, CreateBranchRequest, UpdateBranchRequest>
{
    Task<Result<BranchDto>> GetByCodeAsync(
        string code,
        CancellationToken cancellationToken = default);
    Task<Result<BranchDto>> GetDefaultAsync(
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Defaults ask for page 1 of 20 sorted by name ascending, with isActive and tenantId left
    /// null.
    /// </summary>
    Task<Result<PaginatedList<BranchDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default);
}
