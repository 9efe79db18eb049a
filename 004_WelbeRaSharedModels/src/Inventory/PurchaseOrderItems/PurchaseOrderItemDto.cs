namespace WelbeRa.Shared.Models.Inventory.PurchaseOrderItems;

/// <summary>
/// One line of a purchase order.
/// </summary>
public class PurchaseOrderItemDto
{
}
