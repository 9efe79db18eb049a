namespace WelbeRa.Shared.Models.Finance.ChartOfAccounts;

/// <summary>
/// Short form of a chart of account, for lists.
/// </summary>
public class ChartOfAccountSummaryDto
{
}
