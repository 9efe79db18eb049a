namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One day's line in a sales summary.
/// </summary>
public class DailySalesItemDto
{
}
