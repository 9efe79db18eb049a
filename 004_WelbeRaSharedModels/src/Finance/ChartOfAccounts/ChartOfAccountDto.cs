namespace WelbeRa.Shared.Models.Finance.ChartOfAccounts;

/// <summary>
/// A chart of account as the API returns it.
/// </summary>
public class ChartOfAccountDto
{
}
