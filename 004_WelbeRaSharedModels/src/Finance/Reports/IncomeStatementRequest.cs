namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the income statement call.
/// </summary>
public class IncomeStatementRequest
{
}
