namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Input for the stock adjustment register report call.
    /// </summary>
    public class StockAdjustmentRegisterReportRequest
    {
    }
}
