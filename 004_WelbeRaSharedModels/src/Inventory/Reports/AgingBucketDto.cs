namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One age bucket of the inventory aging report.
    /// </summary>
    public class AgingBucketDto
    {
    }
}
