namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

/// <summary>
/// Changes to an existing purchase order.
/// </summary>
public class UpdatePurchaseOrderRequest
{
    public Guid Id { get; set; }
}
