namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One table's line in a table turnover report.
/// </summary>
public class TablePerformanceDto
{
}
