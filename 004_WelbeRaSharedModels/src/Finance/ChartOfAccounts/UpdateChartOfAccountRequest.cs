namespace WelbeRa.Shared.Models.Finance.ChartOfAccounts;

/// <summary>
/// Changes to an existing chart of account.
/// </summary>
public class UpdateChartOfAccountRequest
{
}
