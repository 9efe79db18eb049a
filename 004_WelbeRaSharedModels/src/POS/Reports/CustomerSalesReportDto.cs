namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// Sales per customer over a period.
/// </summary>
public class CustomerSalesReportDto
{
}
