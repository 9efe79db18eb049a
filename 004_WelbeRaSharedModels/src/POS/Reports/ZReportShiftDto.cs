namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// One shift's share of a business day.
/// </summary>
public class ZReportShiftDto
{
    public string EmployeeName { get; set; } = string.Empty;
    public int OrderCount { get; set; }
    public decimal TotalSales { get; set; }
}
