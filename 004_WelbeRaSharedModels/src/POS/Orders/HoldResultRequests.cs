/*
 * Request bodies for holding, releasing and firing a whole order or single items, and for
 * assigning seats. Each names its order by OrderId, and the item-level ones add OrderItemId. A
 * null SeatNumber matches the unassigned seat on an order item.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Orders;

public class HoldOrderRequest
{
    public Guid OrderId { get; set; }
    public string? Reason { get; set; }
}

public class ReleaseHoldRequest
{
    public Guid OrderId { get; set; }
}

public class HoldOrderItemRequest
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public string? Reason { get; set; }
}

public class FireOrderItemRequest
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
}

public class FireAllHeldItemsRequest
{
    public Guid OrderId { get; set; }
}

public class SetSeatNumberRequest
{
    public Guid OrderId { get; set; }
    public Guid OrderItemId { get; set; }
    public int? SeatNumber { get; set; }
}
