namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One line of the stock adjustment register report.
    /// </summary>
    public class StockAdjustmentItemDto
    {
    }
}
