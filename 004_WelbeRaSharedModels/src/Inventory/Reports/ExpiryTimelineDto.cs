namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One point of the expiry timeline in the expiry batch report.
    /// </summary>
    public class ExpiryTimelineDto
    {
    }
}
