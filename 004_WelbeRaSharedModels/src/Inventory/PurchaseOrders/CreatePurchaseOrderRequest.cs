namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

/// <summary>
/// Input for creating a purchase order.
/// </summary>
public class CreatePurchaseOrderRequest
{
}
