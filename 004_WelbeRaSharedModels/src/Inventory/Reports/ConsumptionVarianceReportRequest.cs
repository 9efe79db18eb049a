namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Input for the consumption variance report call.
    /// </summary>
    public class ConsumptionVarianceReportRequest
    {
    }
}
