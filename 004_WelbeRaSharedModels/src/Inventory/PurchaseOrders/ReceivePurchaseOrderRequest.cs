namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

/// <summary>
/// Input for receiving goods against a purchase order.
/// </summary>
public class ReceivePurchaseOrderRequest
{
    public Guid PurchaseOrderId { get; set; }
}
