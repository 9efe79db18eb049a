namespace WelbeRa.Shared.Models.Finance.ChartOfAccounts;

/// <summary>
/// Input for creating a chart of account.
/// </summary>
public class CreateChartOfAccountRequest
{
}
