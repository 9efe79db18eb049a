namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Input for the stock count variance report call.
    /// </summary>
    public class StockCountVarianceReportRequest
    {
    }
}
