namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// A supplier price history report as the API returns it.
    /// </summary>
    public class SupplierPriceHistoryReportDto
    {
    }
}
