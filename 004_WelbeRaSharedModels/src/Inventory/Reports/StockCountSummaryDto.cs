namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One stock count listed in the stock count variance report.
    /// </summary>
    public class StockCountSummaryDto
    {
    }
}
