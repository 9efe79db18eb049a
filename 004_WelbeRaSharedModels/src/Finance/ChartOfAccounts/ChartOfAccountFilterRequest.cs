namespace WelbeRa.Shared.Models.Finance.ChartOfAccounts;

/// <summary>
/// Paging and filter options for listing chart of account records.
/// </summary>
public class ChartOfAccountFilterRequest
{
}
