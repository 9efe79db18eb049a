/*
 * Gives typed access to purchase orders, their line items, workflow steps and goods receipt. Basic
 * entity calls come from EntityClient, which shares the same route prefix and client. This class
 * adds the routes that need extra path segments or query fields. Each call passes one IApiClient
 * request to the inherited ExecuteApiCall to get a Result. The two update methods check that the
 * id in the route matches the id in the request body before sending anything.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;
using WelbeRa.Shared.Models.Inventory.PurchaseOrders;

namespace WelbeRa.Sdk.Services.Inventory;

public class PurchaseOrderClient :
    EntityClient<PurchaseOrderDto, CreatePurchaseOrderRequest, UpdatePurchaseOrderRequest>,
    IPurchaseOrderClient
{
    /// <summary>
    /// Kept here for the extra routes this class builds itself; the same client is also passed to
    /// the base.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/purchase-orders";

    public PurchaseOrderClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Creates the order and its lines in one POST to the with-items route.
    /// </summary>
    public Task<Result<PurchaseOrderDto>> CreateWithItemsAsync(CreatePurchaseOrderWithItemsRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreatePurchaseOrderWithItemsRequest, PurchaseOrderDto>(
            $"{BaseUrl}/with-items", request, cancellationToken));
    }

    public Task<Result<PurchaseOrderDto>> GetByOrderNumberAsync(string orderNumber, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<PurchaseOrderDto>(
            $"{BaseUrl}/by-order-number/{orderNumber}", null, cancellationToken));
    }

    // Override base methods to match SDK-specific route conventions
    public new Task<Result<PaginatedList<PurchaseOrderDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? status = null,
        Guid? supplierId = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // This method is declared with new, not override, so a call made through an EntityClient
        // reference still reaches the base GetAllAsync. The anonymous object carries every filter,
        // including nulls, to IApiClient.GetAsync, which turns it into the query.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            status,
            supplierId,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PurchaseOrderDto>>(
            BaseUrl, queryParams, cancellationToken));
    }

    public Task<Result<PaginatedList<PurchaseOrderDto>>> GetByStatusAsync(
        string status,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // The status goes both into the by-status route and into the query fields; results sort by
        // orderDate descending unless the caller changes sortBy or sortDescending.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            status,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PurchaseOrderDto>>(
            $"{BaseUrl}/by-status", queryParams, cancellationToken));
    }

    public Task<Result<PaginatedList<PurchaseOrderDto>>> GetBySupplierAsync(
        Guid supplierId,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? status = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // The supplier id goes in the route, not in this object, and status stays an optional
        // extra filter.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            status,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PurchaseOrderDto>>(
            $"{BaseUrl}/by-supplier/{supplierId}", queryParams, cancellationToken));
    }

    #region Item Operations
    public Task<Result<PurchaseOrderItemDto>> AddItemAsync(AddPurchaseOrderItemRequest request, CancellationToken cancellationToken = default)
    {
        // The route takes the order id from the request body, so it must be set on the request.
        return ExecuteApiCall(() => _apiClient.PostAsync<AddPurchaseOrderItemRequest, PurchaseOrderItemDto>(
            $"{BaseUrl}/{request.PurchaseOrderId}/items", request, cancellationToken));
    }

    public async Task<Result<PurchaseOrderItemDto>> UpdateItemAsync(Guid orderId, Guid itemId, UpdatePurchaseOrderItemRequest request, CancellationToken cancellationToken = default)
    {
        // Both ids must match before any request is sent; for example, a request whose Id differs
        // from itemId gets a Failure with no network call.
        if (orderId != request.PurchaseOrderId || itemId != request.Id)
        {
            return Result<PurchaseOrderItemDto>.Failure("ID mismatch between URL and request body");
        }

        return await ExecuteApiCall(() => _apiClient.PutAsync<UpdatePurchaseOrderItemRequest, PurchaseOrderItemDto>(
            $"{BaseUrl}/{orderId}/items/{itemId}", request, cancellationToken));
    }

    public Task<Result<bool>> RemoveItemAsync(Guid orderId, Guid itemId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>(
            $"{BaseUrl}/{orderId}/items/{itemId}", cancellationToken));
    }

    public Task<Result<List<PurchaseOrderItemDto>>> GetItemsAsync(Guid orderId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<PurchaseOrderItemDto>>(
            $"{BaseUrl}/{orderId}/items", null, cancellationToken));
    }
    #endregion

    #region Workflow Operations

    public Task<Result<PurchaseOrderDto>> SubmitAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Each workflow step posts a null body; the route suffix alone selects submit, approve or
        // cancel.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PurchaseOrderDto>(
            $"{BaseUrl}/{id}/submit", null, cancellationToken));
    }

    public Task<Result<PurchaseOrderDto>> ApproveAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PurchaseOrderDto>(
            $"{BaseUrl}/{id}/approve", null, cancellationToken));
    }

    public Task<Result<PurchaseOrderDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PurchaseOrderDto>(
            $"{BaseUrl}/{id}/cancel", null, cancellationToken));
    }

    #endregion

    #region Receiving Operations

    public Task<Result<PurchaseOrderDto>> ReceiveAsync(ReceivePurchaseOrderRequest request, CancellationToken cancellationToken)
    {
        // The order id in the route is read from the request rather than from a separate
        // parameter.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, PurchaseOrderDto>(
            $"{BaseUrl}/{request.PurchaseOrderId}/receive", request, cancellationToken));
    }

    public Task<Result<PurchaseOrderItemDto>> ReceiveItemAsync(
        Guid orderId,
        Guid itemId,
        ReceivePurchaseOrderItemRequest request,
        CancellationToken cancellationToken = default)
    {
        // The URL uses request.PurchaseOrderId and request.PurchaseOrderItemId; the orderId and
        // itemId parameters do not appear in it.
        return ExecuteApiCall(() => _apiClient.PostAsync<ReceivePurchaseOrderItemRequest, PurchaseOrderItemDto>(
            $"{BaseUrl}/{request.PurchaseOrderId}/items/{request.PurchaseOrderItemId}/receive", request, cancellationToken));
    }

    #endregion


    public override async Task<Result<PurchaseOrderDto>> UpdateAsync(Guid id, UpdatePurchaseOrderRequest request, CancellationToken cancellationToken = default)
    {
        // A mismatched id returns a Failure at once; only a matching request is passed on to the
        // base update.
        if (id != request.Id)
        {
            return Result<PurchaseOrderDto>.Failure("Purchase Order ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }
}
