namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// A stock transaction history report as the API returns it.
    /// </summary>
    public class StockTransactionHistoryReportDto
    {
    }
}
