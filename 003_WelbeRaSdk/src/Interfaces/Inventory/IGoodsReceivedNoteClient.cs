using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for goods received note management operations.
/// </summary>
public interface IGoodsReceivedNoteClient : IEntityClient<GoodsReceivedNoteDto, CreateGoodsReceivedNoteRequest, UpdateGoodsReceivedNoteRequest>
{
    /// <summary>
    /// Gets a specific goods received note by number.
    /// </summary>
    Task<Result<GoodsReceivedNoteDto>> GetByNumberAsync(
        string grnNumber,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all goods received notes with pagination and filtering.
    /// </summary>
    Task<Result<PaginatedList<GoodsReceivedNoteDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "ReceivedDate",
        bool sortDescending = true,
        string? status = null,
        string? type = null,
        Guid? supplierId = null,
        Guid? warehouseId = null,
        Guid? purchaseOrderId = null,
        DateTime? dateFrom = null,
        DateTime? dateTo = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets goods received notes by purchase order ID.
    /// </summary>
    Task<Result<List<GoodsReceivedNoteDto>>> GetByPurchaseOrderAsync(
        Guid purchaseOrderId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets items for a specific goods received note.
    /// </summary>
    Task<Result<List<GoodsReceivedNoteItemDto>>> GetItemsAsync(
        Guid grnId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an item in a goods received note.
    /// </summary>
    Task<Result<GoodsReceivedNoteItemDto>> UpdateItemAsync(
        Guid grnId,
        Guid itemId,
        UpdateGrnItemRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Submits a goods received note for processing.
    /// </summary>
    Task<Result<bool>> SubmitAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Approves a goods received note.
    /// </summary>
    Task<Result<bool>> ApproveAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Posts a goods received note to inventory.
    /// </summary>
    Task<Result<bool>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Rejects a goods received note.
    /// </summary>
    Task<Result<bool>> RejectAsync(
        Guid id,
        string reason,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a goods received note.
    /// </summary>
    Task<Result<bool>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default);
}
