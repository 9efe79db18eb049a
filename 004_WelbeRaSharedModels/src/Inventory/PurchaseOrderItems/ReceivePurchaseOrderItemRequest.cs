namespace WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;

/// <summary>
/// Input for receiving one line of a purchase order; the route is built from its ids.
/// </summary>
public class ReceivePurchaseOrderItemRequest
{
    public Guid PurchaseOrderId { get; set; }
    public Guid PurchaseOrderItemId { get; set; }
}
