namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// An income statement as the API returns it.
/// </summary>
public class IncomeStatementDto
{
}
