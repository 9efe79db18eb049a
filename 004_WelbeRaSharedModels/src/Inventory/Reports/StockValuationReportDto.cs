namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// A stock valuation report as the API returns it.
    /// </summary>
    public class StockValuationReportDto
    {
    }
}
