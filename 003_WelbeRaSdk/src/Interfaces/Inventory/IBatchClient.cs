using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Batches;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for batch management operations.
/// </summary>
public interface IBatchClient
{
    /// <summary>
    /// Gets all batches with optional filtering.
    /// </summary>
    Task<Result<PaginatedList<BatchDto>>> GetAllAsync(
        BatchFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a specific batch by ID.
    /// </summary>
    Task<Result<BatchDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new batch.
    /// </summary>
    Task<Result<BatchDto>> CreateAsync(
        CreateBatchRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an existing batch.
    /// </summary>
    Task<Result<BatchDto>> UpdateAsync(
        Guid id,
        UpdateBatchRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Deletes a batch.
    /// </summary>
    Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets batch quality status.
    /// </summary>
    Task<Result<bool>> SetQualityStatusAsync(
        Guid id,
        SetBatchQualityStatusRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets batches expiring soon.
    /// </summary>
    Task<Result<List<BatchDto>>> GetExpiringBatchesAsync(
        int daysUntilExpiry = 30,
        bool includeExpired = false,
        CancellationToken cancellationToken = default);
}
