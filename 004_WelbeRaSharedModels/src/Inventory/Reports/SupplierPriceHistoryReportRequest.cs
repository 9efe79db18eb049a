namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Input for the supplier price history report call.
    /// </summary>
    public class SupplierPriceHistoryReportRequest
    {
    }
}
