namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// Input for the waste spoilage report call.
    /// </summary>
    public class WasteSpoilageReportRequest
    {
    }
}
