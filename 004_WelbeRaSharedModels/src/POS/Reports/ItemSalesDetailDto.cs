namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One menu item's line in an item sales report.
/// </summary>
public class ItemSalesDetailDto
{
}
