/*
 * Extends the shared entity client contract for purchase orders. It adds creation with items,
 * lookup by order number, filtered paged lists, item maintenance, status calls and receiving, each
 * wrapped in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.PurchaseOrders;
using WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IPurchaseOrderClient : IEntityClient<PurchaseOrderDto, CreatePurchaseOrderRequest, UpdatePurchaseOrderRequest>
{
    Task<Result<PurchaseOrderDto>> CreateWithItemsAsync(CreatePurchaseOrderWithItemsRequest request, CancellationToken cancellationToken = default);
    Task<Result<PurchaseOrderDto>> GetByOrderNumberAsync(string orderNumber, CancellationToken cancellationToken = default);
    /// <summary>
    /// List defaults are page 1 of 20, sorted by orderDate in descending order, with an empty
    /// search term. The status, supplier and tenant filters are optional, and status is passed as a
    /// plain string, not an enum.
    /// </summary>
    Task<Result<PaginatedList<PurchaseOrderDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? status = null,
        Guid? supplierId = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Uses the same paging and sorting defaults as GetAllAsync, but status is a required first
    /// argument and there is no supplierId filter.
    /// </summary>
    Task<Result<PaginatedList<PurchaseOrderDto>>> GetByStatusAsync(
        string status,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Here supplierId is required, while status and tenantId stay optional, with the same paging
    /// and sorting defaults.
    /// </summary>
    Task<Result<PaginatedList<PurchaseOrderDto>>> GetBySupplierAsync(
        Guid supplierId,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "orderDate",
        bool sortDescending = true,
        string? status = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    
    /// <summary>
    /// AddItemAsync takes no order id argument, unlike update and remove, which take the order id
    /// and item id as separate arguments. RemoveItemAsync returns a bool result rather than an
    /// item.
    /// </summary>
    Task<Result<PurchaseOrderItemDto>> AddItemAsync(AddPurchaseOrderItemRequest request, CancellationToken cancellationToken = default);
    Task<Result<PurchaseOrderItemDto>> UpdateItemAsync(Guid orderId, Guid itemId, UpdatePurchaseOrderItemRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> RemoveItemAsync(Guid orderId, Guid itemId, CancellationToken cancellationToken = default);
    Task<Result<List<PurchaseOrderItemDto>>> GetItemsAsync(Guid orderId, CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Submit, approve and cancel each take only the order id and return the full order DTO.
    /// </summary>
    Task<Result<PurchaseOrderDto>> SubmitAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<PurchaseOrderDto>> ApproveAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<PurchaseOrderDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Receiving a whole order takes only a request body and returns the order. Receiving a single
    /// item takes the order and item ids plus a request, and returns that item.
    /// </summary>
    Task<Result<PurchaseOrderDto>> ReceiveAsync(ReceivePurchaseOrderRequest request, CancellationToken cancellationToken = default);
    Task<Result<PurchaseOrderItemDto>> ReceiveItemAsync(Guid orderId, Guid itemId, ReceivePurchaseOrderItemRequest request, CancellationToken cancellationToken = default);
}
