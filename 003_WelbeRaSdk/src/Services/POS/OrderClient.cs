using WelbeRa.Sdk.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Orders;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// HTTP client for Order operations
/// </summary>
public class OrderClient : EntityClient<OrderDto, CreateOrderRequest, CreateOrderRequest>, IOrderClient
{
    /// <summary>
    /// A separate reference is kept, not the base class's, because every call below goes straight
    /// through the API client and is wrapped in the base class's ExecuteApiCall.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/orders";

    /// <summary>
    /// Initializes a new instance of OrderClient
    /// </summary>
    /// <param name="apiClient">API client for HTTP operations</param>
    public OrderClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        // Guards the reference this class keeps itself; the base constructor receives the same
        // argument first.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Creates a new order
    /// </summary>
    public Task<Result<OrderDto>> CreateOrderAsync(CreateOrderRequest request, CancellationToken cancellationToken = default)
    {
        // ExecuteApiCall receives a delegate rather than a started task, so the request begins
        // only when the wrapper invokes it and its outcome comes back as a Result.
        return ExecuteApiCall(() => 
            _apiClient.PostAsync<CreateOrderRequest, OrderDto>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Gets an order by ID
    /// </summary>
    public Task<Result<OrderDto>> GetOrderByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The id goes straight into the path; Guid formatting has no characters that need
        // escaping.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<OrderDto>($"{BaseUrl}/{id}", null, cancellationToken));
    }
    
    /// <summary>
    /// Gets a paginated list of orders
    /// </summary>
    public Task<Result<PaginatedList<OrderDto>>> GetOrdersAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = null,
        string? status = null,
        string? type = null,
        string? source = null,
        Guid? customerId = null,
        Guid? tableId = null,
        string? assignedEmployeeId = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        bool? isPaid = null,
        string? sortBy = null,
        bool sortDescending = false,
        Guid? branchId = null,
        CancellationToken cancellationToken = default)
    {
        // The property names of this anonymous object become the query keys, so renaming a
        // parameter changes what the server receives. How null filters are sent is left to the API
        // client.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            status,
            type,
            source,
            customerId,
            tableId,
            assignedEmployeeId,
            startDate,
            endDate,
            isPaid,
            sortBy,
            sortDescending,
            branchId
        };

        // The same base path as creation is used, and the HTTP verb tells the list and the create
        // apart.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<OrderDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>
    /// Gets all orders for a specific table
    /// </summary>
    public Task<Result<List<OrderDto>>> GetOrdersByTableAsync(Guid tableId, CancellationToken cancellationToken = default)
    {
        // Returns every order linked to the table, where the next method returns only the active
        // one.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<OrderDto>>($"{BaseUrl}/by-table/{tableId}", null, cancellationToken));
    }

    /// <summary>
    /// Gets the active order for a specific table
    /// </summary>
    public Task<Result<OrderDto>> GetActiveOrderByTableAsync(Guid tableId, CancellationToken cancellationToken = default)
    {
        // The response is a single order, not a list, so callers get one active order per table.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<OrderDto>($"{BaseUrl}/by-table/{tableId}/active", null, cancellationToken));
    }
    
    /// <summary>
    /// Gets all active orders
    /// </summary>
    public Task<Result<List<OrderDto>>> GetActiveOrdersAsync(Guid? branchId = null, CancellationToken cancellationToken = default)
    {
        // The branch filter is written into the URL by hand, and the query argument stays null.
        // The literal fallback repeats BaseUrl, so changing BaseUrl needs this string changed as
        // well.
        var url = branchId.HasValue ? $"{BaseUrl}/active?branchId={branchId.Value}" : "api/pos/orders/active";
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<OrderDto>>(url, null, cancellationToken));
    }

    /// <summary>
    /// Gets the order board.
    /// </summary>
    public Task<Result<List<OrderBoardItemDto>>> GetOrderBoardAsync(Guid? branchId = null, CancellationToken cancellationToken = default)
    {
        // Follows the same pattern as the active-orders URL, and its literal fallback also has to
        // follow BaseUrl.
        var url = branchId.HasValue ? $"{BaseUrl}/board?branchId={branchId.Value}" : "api/pos/orders/board";
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<OrderBoardItemDto>>(url, null, cancellationToken));
    }

    /// <summary>
    /// Gets all online orders
    /// </summary>
    public Task<Result<List<OrderDto>>> GetOnlineOrdersAsync(
        Guid? branchId = null,
        bool includeCompleted = false,
        CancellationToken cancellationToken = default)
    {
        // includeCompleted is always sent; bool interpolates as "True" or "False", so with the
        // default the query reads includeCompleted=False.
        var url = $"{BaseUrl}/online?includeCompleted={includeCompleted}";
        if (branchId.HasValue)
        {
            // The ampersand is right only because includeCompleted has already started the query
            // string.
            url += $"&branchId={branchId.Value}";
        }
        
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<OrderDto>>(url, null, cancellationToken));
    }

    /// <summary>
    /// Accepts an online order
    /// </summary>
    public Task<Result<OrderDto>> AcceptOnlineOrderAsync(Guid orderId, CancellationToken cancellationToken = default)
    {
        // Acceptance sends no body; the order id in the path is all the server gets.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, OrderDto>($"{BaseUrl}/{orderId}/accept", null, cancellationToken));
    }
    
    /// <summary>
    /// Adds a single item to an existing order
    /// </summary>
    public Task<Result<OrderDto>> AddOrderItemAsync(Guid orderId, AddOrderItemRequest request, CancellationToken cancellationToken = default)
    {
        // Returns the updated order so callers need no second fetch to see the new items.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AddOrderItemRequest, OrderDto>($"{BaseUrl}/{orderId}/items", request, cancellationToken));
    }
    
    /// <summary>
    /// Adds multiple items to an existing order
    /// </summary>
    public Task<Result<OrderDto>> AddOrderItemsAsync(Guid orderId, AddOrderItemsRequest request, CancellationToken cancellationToken = default)
    {
        // The batch route takes all items in one request, not one call per item.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AddOrderItemsRequest, OrderDto>($"{BaseUrl}/{orderId}/items/batch", request, cancellationToken));
    }
    
    /// <summary>
    /// Removes an item from an order
    /// </summary>
    public Task<Result<bool>> RemoveOrderItemAsync(Guid orderId, Guid itemId, CancellationToken cancellationToken = default)
    {
        // The result holds the server's bool, not the updated order that the add and update item
        // calls return.
        return ExecuteApiCall(() =>
            _apiClient.DeleteAsync<bool>($"{BaseUrl}/{orderId}/items/{itemId}", cancellationToken));
    }
    
    /// <summary>
    /// Updates the quantity of an order item
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderItemQuantityAsync(
        Guid orderId,
        Guid itemId,
        UpdateOrderItemQuantityRequest request,
        CancellationToken cancellationToken = default)
    {
        // Quantity and notes each have their own sub-route, so a change to one does not resend the
        // other.
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderItemQuantityRequest, OrderDto>($"{BaseUrl}/{orderId}/items/{itemId}/quantity", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the notes of an order item
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderItemNotesAsync(
        Guid orderId,
        Guid itemId,
        UpdateOrderItemNotesRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderItemNotesRequest, OrderDto>($"{BaseUrl}/{orderId}/items/{itemId}/notes", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the status of an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderStatusAsync(
        Guid orderId,
        UpdateOrderStatusRequest request,
        CancellationToken cancellationToken = default)
    {
        // The server's answer carries the resulting order with its new status.
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderStatusRequest, OrderDto>($"{BaseUrl}/{orderId}/status", request, cancellationToken));
    }
    
    /// <summary>
    /// Cancels an order
    /// </summary>
    public Task<Result<bool>> CancelOrderAsync(
        Guid orderId,
        CancelOrderRequest request,
        CancellationToken cancellationToken = default)
    {
        // Cancel and void are separate routes, each with its own request type, and both return
        // only a bool.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<CancelOrderRequest, bool>($"{BaseUrl}/{orderId}/cancel", request, cancellationToken));
    }
    
    /// <summary>
    /// Voids an order
    /// </summary>
    public Task<Result<bool>> VoidOrderAsync(
        Guid orderId,
        VoidOrderRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<VoidOrderRequest, bool>($"{BaseUrl}/{orderId}/void", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the discount amount of an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderDiscountAsync(
        Guid orderId,
        UpdateOrderDiscountRequest request,
        CancellationToken cancellationToken = default)
    {
        // Discount, tip and delivery charge each have their own route, which keeps any one update
        // from overwriting the others.
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderDiscountRequest, OrderDto>($"{BaseUrl}/{orderId}/discount", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the tip amount of an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderTipAsync(
        Guid orderId,
        UpdateOrderTipRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderTipRequest, OrderDto>($"{BaseUrl}/{orderId}/tip", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the delivery charge amount of an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderDeliveryChargeAsync(
        Guid orderId,
        UpdateOrderDeliveryChargeRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderDeliveryChargeRequest, OrderDto>($"{BaseUrl}/{orderId}/delivery-charge", request, cancellationToken));
    }
    
    /// <summary>
    /// Assigns an order to an employee
    /// </summary>
    public Task<Result<OrderDto>> AssignOrderToEmployeeAsync(
        Guid orderId,
        AssignOrderToEmployeeRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<AssignOrderToEmployeeRequest, OrderDto>($"{BaseUrl}/{orderId}/assign-employee", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the table assigned to an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderTableAsync(
        Guid orderId,
        UpdateOrderTableRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderTableRequest, OrderDto>($"{BaseUrl}/{orderId}/table", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the customer associated with an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderCustomerAsync(
        Guid orderId,
        UpdateOrderCustomerRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderCustomerRequest, OrderDto>($"{BaseUrl}/{orderId}/customer", request, cancellationToken));
    }
    
    /// <summary>
    /// Updates the notes for an order
    /// </summary>
    public Task<Result<OrderDto>> UpdateOrderNotesAsync(
        Guid orderId,
        UpdateOrderNotesRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PutAsync<UpdateOrderNotesRequest, OrderDto>($"{BaseUrl}/{orderId}/notes", request, cancellationToken));
    }

    /// <summary>
    /// Adds a payment to an order
    /// </summary>
    public Task<Result<OrderDto>> AddOrderPaymentAsync(
        Guid orderId,
        AddOrderPaymentRequest request,
        CancellationToken cancellationToken = default)
    {
        // A payment is added through the order route and the updated order comes back.
        // PaymentClient exposes a separate payments route.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<AddOrderPaymentRequest, OrderDto>($"{BaseUrl}/{orderId}/payments", request, cancellationToken));
    }

    /// <summary>
    /// Gets all payments for an order
    /// </summary>
    public Task<Result<List<OrderPaymentDto>>> GetOrderPaymentsAsync(
        Guid orderId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<OrderPaymentDto>>($"{BaseUrl}/{orderId}/payments", null, cancellationToken));
    }
    
    /// <summary>
    /// Requests printing of the bill for an order
    /// </summary>
    public Task<Result<Guid?>> PrintBillAsync(
        Guid orderId,
        int copies = 1,
        CancellationToken cancellationToken = default)
    {
        // With copies of 1 or less, no query is sent, so zero or negative values ask for the same
        // print as the default of one copy. Example: copies=3 gives ".../print-bill?copies=3".
        var url = copies > 1 ? $"{BaseUrl}/{orderId}/print-bill?copies={copies}" : $"{BaseUrl}/{orderId}/print-bill";
        // The result is a nullable Guid, so callers must deal with a successful response that has
        // no id.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, Guid?>(url, null, cancellationToken));
    }
    
    /// <summary>
    /// Marks an order as kitchen visible
    /// </summary>
    public Task<Result<bool>> MarkOrderKitchenVisibleAsync(
        Guid orderId,
        CancellationToken cancellationToken = default)
    {
        // This goes to the kitchen route, not BaseUrl, so changing BaseUrl leaves this address as
        // it is.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, bool>($"api/pos/kitchen/orders/{orderId}/visible", null, cancellationToken));
    }
}
