namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One hour's line in a daily sales report.
/// </summary>
public class HourlySalesDto
{
}
