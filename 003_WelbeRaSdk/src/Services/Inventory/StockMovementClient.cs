/*
 * Wraps the stock movement endpoints of the inventory API for SDK callers and returns each outcome
 * as a Result. Standard create, read, update and delete operations are inherited from
 * EntityClient, which receives the same base route through the constructor. This class adds a
 * filtered list, the receive, issue, adjust, transfer and reverse actions, per-product and
 * per-warehouse history, and a stock-level query. Each added method builds a route under the base
 * path, sometimes with an anonymous query object, and hands a deferred IApiClient call to the
 * inherited ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockMovements;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Implementation of stock movement client
/// </summary>
public class StockMovementClient : EntityClient<StockMovementDto, CreateStockMovementRequest, UpdateStockMovementRequest>, IStockMovementClient
{
    /// <summary>
    /// Held here so the methods below can call IApiClient directly; the base class receives the
    /// same instance through its constructor.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Root route for every call in this class, also given to EntityClient for the inherited
    /// operations. Actions append a segment, so a transfer posts to
    /// api/inventory/stockmovements/transfer.
    /// </summary>
    private const string BaseUrl = "api/inventory/stockmovements";

    /// <summary>
    /// Initializes a new instance of the StockMovementClient class
    /// </summary>
    public StockMovementClient(IApiClient apiClient)
        : base(apiClient, BaseUrl)
    {
        // The base constructor has already run with the same argument, so this null check guards
        // only this class's own field.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets a paginated list of stock movements
    /// </summary>
    public Task<Result<PaginatedList<StockMovementDto>>> GetAllAsync(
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
        CancellationToken cancellationToken = default)
    {
        // All filters go into one anonymous object for IApiClient.GetAsync, and unset nullable
        // filters stay in it as null members. With the defaults the request asks for page 1 of 20,
        // sorted by date ascending, with an empty search term.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            startDate,
            endDate,
            movementType,
            productId,
            warehouseId,
            tenantId
        };

        // The lambda defers the HTTP call, so ExecuteApiCall decides when it runs and turns its
        // outcome into a Result.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<StockMovementDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>
    /// Receives stock into inventory
    /// </summary>
    public Task<Result<bool>> ReceiveStockAsync(ReceiveStockRequest request, CancellationToken cancellationToken = default)
    {
        // Posts the whole request to the receive sub-route and reads a bool from the reply; issue,
        // adjust and transfer below follow the same pattern with their own segments.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<ReceiveStockRequest, bool>($"{BaseUrl}/receive", request, cancellationToken));
    }

    /// <summary>
    /// Issues stock from inventory
    /// </summary>
    public Task<Result<bool>> IssueStockAsync(IssueStockRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<IssueStockRequest, bool>($"{BaseUrl}/issue", request, cancellationToken));
    }

    /// <summary>
    /// Adjusts stock levels
    /// </summary>
    public Task<Result<bool>> AdjustStockAsync(AdjustStockRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AdjustStockRequest, bool>($"{BaseUrl}/adjust", request, cancellationToken));
    }

    /// <summary>
    /// Transfers stock between warehouses
    /// </summary>
    public Task<Result<bool>> TransferStockAsync(TransferStockRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<TransferStockRequest, bool>($"{BaseUrl}/transfer", request, cancellationToken));
    }

    /// <summary>
    /// Gets stock movements for a product
    /// </summary>
    public Task<Result<PaginatedList<StockMovementDto>>> GetByProductAsync(
        Guid productId,
        int pageNumber = 1,
        int pageSize = 20,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // The product id travels in the path, so the query carries only paging, the date range and
        // the tenant, with no search or sort options.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            startDate,
            endDate,
            tenantId
        };

        // For a given product the route becomes api/inventory/stockmovements/by-product/ followed
        // by the Guid.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<StockMovementDto>>(
                $"{BaseUrl}/by-product/{productId}",
                queryParams,
                cancellationToken));
    }

    /// <summary>
    /// Gets stock movements for a warehouse
    /// </summary>
    public Task<Result<PaginatedList<StockMovementDto>>> GetByWarehouseAsync(
        Guid warehouseId,
        int pageNumber = 1,
        int pageSize = 20,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new
        {
            pageNumber,
            pageSize,
            startDate,
            endDate,
            tenantId
        };

        // Mirrors GetByProductAsync, with the warehouse id in the path instead.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<StockMovementDto>>(
                $"{BaseUrl}/by-warehouse/{warehouseId}",
                queryParams,
                cancellationToken));
    }

    /// <summary>
    /// Gets stock level for a product
    /// </summary>
    public Task<Result<decimal>> GetProductStockLevelAsync(
        Guid productId,
        Guid? warehouseId = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // warehouseId is optional and is sent as a null member when omitted; the reply body is
        // read directly as a decimal.
        var queryParams = new
        {
            warehouseId,
            tenantId
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<decimal>(
                $"{BaseUrl}/product-stock-level/{productId}",
                queryParams,
                cancellationToken));
    }

    /// <summary>
    /// Updates a stock movement (override with validation)
    /// </summary>
    public override async Task<Result<StockMovementDto>> UpdateAsync(
        Guid id,
        UpdateStockMovementRequest request,
        CancellationToken cancellationToken = default)
    {
        // Rejects the call locally when the route id and request.Id differ and returns a failed
        // Result without any HTTP request. Only matching ids reach the inherited update.
        if (id != request.Id)
        {
            return Result<StockMovementDto>.Failure("Stock Movement ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }

    /// <summary>
    /// Reverses a stock movement
    /// </summary>
    public Task<Result<StockMovementDto>> ReverseAsync(ReverseStockMovementRequest request, CancellationToken cancellationToken = default)
    {
        // The movement id in the route is read from the request itself, which is then also sent as
        // the body. Unlike the other actions, the reply is read as a StockMovementDto rather than
        // a bool.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<ReverseStockMovementRequest, StockMovementDto>(
                $"{BaseUrl}/{request.MovementId}/reverse",
                request,
                cancellationToken));
    }
}
