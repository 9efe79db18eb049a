namespace WelbeRa.Shared.Models.Inventory.PurchaseOrders;

/// <summary>
/// A purchase order as the API returns it.
/// </summary>
public class PurchaseOrderDto
{
}
