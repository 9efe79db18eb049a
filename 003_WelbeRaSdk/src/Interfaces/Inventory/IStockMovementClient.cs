using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockMovements;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for Stock Movement management endpoints.
/// </summary>
public interface IStockMovementClient : IEntityClient<StockMovementDto, CreateStockMovementRequest, UpdateStockMovementRequest>
{
    /// <summary>
    /// Gets paginated stock movements with advanced filtering.
    /// </summary>
    /// <param name="pageNumber">Page number (default: 1)</param>
    /// <param name="pageSize">Page size (default: 20)</param>
    /// <param name="searchTerm">Search term for movement number or notes</param>
    /// <param name="sortBy">Field to sort by</param>
    /// <param name="sortDescending">Sort direction</param>
    /// <param name="startDate">Filter by movement date from</param>
    /// <param name="endDate">Filter by movement date to</param>
    /// <param name="movementType">Filter by movement type</param>
    /// <param name="productId">Filter by product</param>
    /// <param name="warehouseId">Filter by warehouse</param>
    /// <param name="tenantId">Optional tenant ID (for PlatformAdmin cross-tenant access)</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<PaginatedList<StockMovementDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "date",
        bool sortDescending = false,
        DateTime? startDate = null,
        DateTime? endDate = null,
        int? movementType = null,
        Guid? productId = null,
        Guid? warehouseId = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets movements for a specific product.
    /// </summary>
    /// <param name="productId">Product ID</param>
    /// <param name="pageNumber">Page number</param>
    /// <param name="pageSize">Page size</param>
    /// <param name="startDate">Filter by movement date from</param>
    /// <param name="endDate">Filter by movement date to</param>
    /// <param name="tenantId">Optional tenant ID</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<PaginatedList<StockMovementDto>>> GetByProductAsync(
        Guid productId,
        int pageNumber = 1,
        int pageSize = 20,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets movements for a specific warehouse.
    /// </summary>
    /// <param name="warehouseId">Warehouse ID</param>
    /// <param name="pageNumber">Page number</param>
    /// <param name="pageSize">Page size</param>
    /// <param name="startDate">Filter by movement date from</param>
    /// <param name="endDate">Filter by movement date to</param>
    /// <param name="tenantId">Optional tenant ID</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<PaginatedList<StockMovementDto>>> GetByWarehouseAsync(
        Guid warehouseId,
        int pageNumber = 1,
        int pageSize = 20,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the current stock level for a product.
    /// </summary>
    /// <param name="productId">Product ID</param>
    /// <param name="warehouseId">Optional warehouse ID to filter by</param>
    /// <param name="tenantId">Optional tenant ID</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<decimal>> GetProductStockLevelAsync(
        Guid productId,
        Guid? warehouseId = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a stock receipt (goods received from supplier or production).
    /// </summary>
    /// <param name="request">Receive stock request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<bool>> ReceiveStockAsync(
        ReceiveStockRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a stock issue (goods issued for consumption or sale).
    /// </summary>
    /// <param name="request">Issue stock request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<bool>> IssueStockAsync(
        IssueStockRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a stock adjustment (correction of stock discrepancy).
    /// </summary>
    /// <param name="request">Adjust stock request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<bool>> AdjustStockAsync(
        AdjustStockRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a stock transfer between warehouses.
    /// </summary>
    /// <param name="request">Transfer stock request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<bool>> TransferStockAsync(
        TransferStockRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Reverses a stock movement by creating an opposing movement.
    /// </summary>
    /// <param name="request">Reverse stock movement request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    Task<Result<StockMovementDto>> ReverseAsync(
        ReverseStockMovementRequest request,
        CancellationToken cancellationToken = default);
}
