namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// A cash flow statement as the API returns it.
/// </summary>
public class CashFlowStatementDto
{
}
