namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// A waste spoilage report as the API returns it.
    /// </summary>
    public class WasteSpoilageReportDto
    {
    }
}
