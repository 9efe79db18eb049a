using WelbeRa.Shared.Models.Common;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;
using WelbeRa.Shared.Models.Inventory.StockCounts;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client for stock counts. The lifecycle calls are Start, Submit, Approve or Reject, Post, and
/// Cancel. Post is the step that adjusts inventory, and it is meant for an approved count.
/// GetByStatusAsync takes the status as a raw int. The request for ApproveAsync is optional, while
/// RejectAsync requires one. Item calls address an item by both the count id and the item id.
/// RecordCountsAsync returns the whole count, whereas RecordCountAsync returns only the item.
/// </summary>
public interface IStockCountClient
{
    /// <summary>
    /// Creates a new stock count batch.
    /// </summary>
    Task<Result<StockCountDto>> CreateAsync(CreateStockCountRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates a stock count batch.
    /// </summary>
    Task<Result<StockCountDto>> UpdateAsync(Guid id, UpdateStockCountRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a stock count by ID.
    /// </summary>
    Task<Result<StockCountDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a list of stock counts with filters.
    /// </summary>
    Task<Result<PaginatedList<StockCountDto>>> GetListAsync(StockCountFilterRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets stock counts by status.
    /// </summary>
    Task<Result<IEnumerable<StockCountDto>>> GetByStatusAsync(int status, CancellationToken cancellationToken = default);

    /// <summary>
    /// Starts a stock count (changes status to InProgress).
    /// </summary>
    Task<Result<StockCountDto>> StartAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Submits a stock count for approval.
    /// </summary>
    Task<Result<StockCountDto>> SubmitAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Approves a stock count.
    /// </summary>
    Task<Result<StockCountDto>> ApproveAsync(Guid id, ApproveStockCountRequest? request = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Rejects a stock count.
    /// </summary>
    Task<Result<StockCountDto>> RejectAsync(Guid id, RejectStockCountRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Posts an approved stock count and adjusts inventory.
    /// </summary>
    Task<Result<StockCountDto>> PostAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a stock count.
    /// </summary>
    Task<Result<StockCountDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Adds an item to a stock count.
    /// </summary>
    Task<Result<StockCountItemDto>> AddItemAsync(Guid stockCountId, AddStockCountItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a count for a stock count item.
    /// </summary>
    Task<Result<StockCountItemDto>> RecordCountAsync(Guid stockCountId, Guid itemId, RecordCountRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Records counts for multiple stock count items.
    /// </summary>
    Task<Result<StockCountDto>> RecordCountsAsync(Guid stockCountId, RecordCountsRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes an item from a stock count.
    /// </summary>
    Task<Result<bool>> RemoveItemAsync(Guid stockCountId, Guid itemId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all pending items for a stock count.
    /// </summary>
    Task<Result<IEnumerable<StockCountItemDto>>> GetPendingItemsAsync(Guid stockCountId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all items with variance for a stock count.
    /// </summary>
    Task<Result<IEnumerable<StockCountItemDto>>> GetVarianceItemsAsync(Guid stockCountId, CancellationToken cancellationToken = default);
}
