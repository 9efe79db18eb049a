namespace WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;

/// <summary>
/// Input for adding a line to a purchase order; the order is named in the request.
/// </summary>
public class AddPurchaseOrderItemRequest
{
    public Guid PurchaseOrderId { get; set; }
}
