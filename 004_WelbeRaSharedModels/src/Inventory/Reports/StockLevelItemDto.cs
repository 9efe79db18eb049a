namespace WelbeRa.Shared.Models.Inventory.Reports
{
    /// <summary>
    /// One line of the stock level report.
    /// </summary>
    public class StockLevelItemDto
    {
    }
}
