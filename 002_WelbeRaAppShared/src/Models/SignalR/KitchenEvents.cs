using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.App.Shared.Models.SignalR;

/// <summary>
/// Fired when an order first appears on a kitchen station's order board.
/// </summary>
public class KitchenOrderAppearedEvent
{
    /// <summary>
    /// Unique identifier of the order.
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// Human-readable order number.
    /// </summary>
    public string? OrderNumber { get; set; }

    /// <summary>
    /// Branch the order belongs to.
    /// </summary>
    public Guid BranchId { get; set; }

    /// <summary>
    /// Table name for dine-in orders.
    /// </summary>
    public string? TableName { get; set; }

    /// <summary>
    /// Order type.
    /// </summary>
    public string? OrderType { get; set; }

    /// <summary>
    /// Order source.
    /// </summary>
    public OrderSource OrderSource { get; set; }

    /// <summary>
    /// Timestamp when the order was sent to kitchen.
    /// </summary>
    public DateTime SentAt { get; set; }
}

/// <summary>
/// Fired when a new online order is received for the kitchen display.
/// </summary>
public class OnlineOrderReceivedEvent
{
    /// <summary>
    /// Unique identifier of the order.
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// Human-readable order number.
    /// </summary>
    public string? OrderNumber { get; set; }

    /// <summary>
    /// Branch the order belongs to.
    /// </summary>
    public Guid BranchId { get; set; }

    /// <summary>
    /// Order type.
    /// </summary>
    public string? OrderType { get; set; }

    /// <summary>
    /// Order source.
    /// </summary>
    public OrderSource OrderSource { get; set; }

    /// <summary>
    /// Current order status.
    /// </summary>
    public OrderStatus Status { get; set; }

    /// <summary>
    /// Guest or customer name.
    /// </summary>
    public string? GuestName { get; set; }

    /// <summary>
    /// Guest phone number.
    /// </summary>
    public string? GuestPhone { get; set; }

    /// <summary>
    /// Name of the registered customer, if applicable.
    /// </summary>
    public string? CustomerName { get; set; }

    /// <summary>
    /// Total order amount.
    /// </summary>
    public decimal TotalAmount { get; set; }

    /// <summary>
    /// Number of line items in the order.
    /// </summary>
    public int ItemCount { get; set; }

    /// <summary>
    /// Timestamp when the order was placed.
    /// </summary>
    public DateTime CreatedAt { get; set; }
}

/// <summary>
/// Fired when a kitchen order's status changes.
/// </summary>
public class KitchenOrderStatusChangedEvent
{
    /// <summary>
    /// Unique identifier of the order.
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// Branch the order belongs to.
    /// </summary>
    public Guid BranchId { get; set; }

    /// <summary>
    /// The new status of the order.
    /// </summary>
    public OrderStatus NewStatus { get; set; }

    /// <summary>
    /// Timestamp when the status changed.
    /// </summary>
    public DateTime ChangedAt { get; set; }
}
