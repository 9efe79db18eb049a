namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One line of the inventory aging report.
    /// </summary>
    public class InventoryAgingItemDto
    {
    }
}
