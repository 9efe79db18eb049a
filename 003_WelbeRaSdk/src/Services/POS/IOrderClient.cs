/*
 * Declares the order operations of the POS SDK client: creation and lookups, board and
 * online-order views, item edits, status changes, discount, tip and delivery-charge updates,
 * payments and bill printing. It extends the generic entity client with CreateOrderRequest as both
 * the create and the update payload type, so the generic update takes the same shape as creation.
 * Every call returns a Result wrapper. Most mutations hand back the updated OrderDto, while item
 * removal, cancel, void and the kitchen-visibility mark yield only a bool.
 */
using System.Net.Http.Json;
using System.Text.Json;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Constants;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Orders;
using System.Net.Http;
using System.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace WelbeRa.Sdk.Services.POS;

public interface IOrderClient : IEntityClient<OrderDto, CreateOrderRequest, CreateOrderRequest>
{
    Task<Result<OrderDto>> CreateOrderAsync(CreateOrderRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> GetOrderByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Every filter is optional. assignedEmployeeId is a string, while the customer, table and
    /// branch ids are Guids. branchId comes after the sort arguments, so a caller passing it by
    /// position must supply every earlier parameter; a named argument avoids that.
    /// </summary>
    Task<Result<PaginatedList<OrderDto>>> GetOrdersAsync(int pageNumber = 1, int pageSize = 20, string? searchTerm = null, string? status = null, string? type = null, string? source = null, Guid? customerId = null, Guid? tableId = null, string? assignedEmployeeId = null, DateTime? startDate = null, DateTime? endDate = null, bool? isPaid = null, string? sortBy = null, bool sortDescending = false, Guid? branchId = null, CancellationToken cancellationToken = default);
    Task<Result<List<OrderDto>>> GetOrdersByTableAsync(Guid tableId, CancellationToken cancellationToken = default);
    /// <summary>
    /// The Result payload is nullable, so a successful call can still carry no order. Callers must
    /// check for that separately from failure.
    /// </summary>
    Task<Result<OrderDto?>> GetActiveOrderByTableAsync(Guid tableId, CancellationToken cancellationToken = default);
    Task<Result<List<OrderDto>>> GetActiveOrdersAsync(Guid? branchId = null, CancellationToken cancellationToken = default);
    Task<Result<List<OrderBoardItemDto>>> GetOrderBoardAsync(Guid? branchId = null, CancellationToken cancellationToken = default);
    Task<Result<List<OrderDto>>> GetOnlineOrdersAsync(Guid? branchId = null, bool includeCompleted = false, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> AcceptOnlineOrderAsync(Guid orderId, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> AddOrderItemAsync(Guid orderId, AddOrderItemRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes one AddOrderItemsRequest instead of one call per item. Both add methods return the
    /// updated order.
    /// </summary>
    Task<Result<OrderDto>> AddOrderItemsAsync(Guid orderId, AddOrderItemsRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Only a bool comes back, so the changed order has to be re-read, for example with
    /// GetOrderByIdAsync, if the caller needs it.
    /// </summary>
    Task<Result<bool>> RemoveOrderItemAsync(Guid orderId, Guid itemId, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderItemQuantityAsync(Guid orderId, Guid itemId, UpdateOrderItemQuantityRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderItemNotesAsync(Guid orderId, Guid itemId, UpdateOrderItemNotesRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderStatusAsync(Guid orderId, UpdateOrderStatusRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> CancelOrderAsync(Guid orderId, CancelOrderRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> VoidOrderAsync(Guid orderId, VoidOrderRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderDiscountAsync(Guid orderId, UpdateOrderDiscountRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderTipAsync(Guid orderId, UpdateOrderTipRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderDeliveryChargeAsync(Guid orderId, UpdateOrderDeliveryChargeRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> AssignOrderToEmployeeAsync(Guid orderId, AssignOrderToEmployeeRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderTableAsync(Guid orderId, UpdateOrderTableRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderCustomerAsync(Guid orderId, UpdateOrderCustomerRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> UpdateOrderNotesAsync(Guid orderId, UpdateOrderNotesRequest request, CancellationToken cancellationToken = default);
    Task<Result<OrderDto>> AddOrderPaymentAsync(Guid orderId, AddOrderPaymentRequest request, CancellationToken cancellationToken = default);
    Task<Result<List<OrderPaymentDto>>> GetOrderPaymentsAsync(Guid orderId, CancellationToken cancellationToken = default);
    /// <summary>
    /// copies defaults to 1. The Result carries a nullable Guid, so a success may come without an
    /// id.
    /// </summary>
    Task<Result<Guid?>> PrintBillAsync(Guid orderId, int copies = 1, CancellationToken cancellationToken = default);
    Task<Result<bool>> MarkOrderKitchenVisibleAsync(Guid orderId, CancellationToken cancellationToken = default);
}
