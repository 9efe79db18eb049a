namespace WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;

/// <summary>
/// Changes to an existing purchase order item.
/// </summary>
public class UpdatePurchaseOrderItemRequest
{
    public Guid Id { get; set; }
    public Guid PurchaseOrderId { get; set; }
}
