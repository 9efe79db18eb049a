namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One line of the stock count variance report.
    /// </summary>
    public class StockCountVarianceItemDto
    {
    }
}
