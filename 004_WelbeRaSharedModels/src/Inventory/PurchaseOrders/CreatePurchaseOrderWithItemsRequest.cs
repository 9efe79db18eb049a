namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

/// <summary>
/// Input for creating a purchase order with items.
/// </summary>
public class CreatePurchaseOrderWithItemsRequest
{
}
