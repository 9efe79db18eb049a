namespace WelbeRa.Shared.Models.Finance.BankAccounts;

/// <summary>
/// Paging and filter options for listing bank account records.
/// </summary>
public class BankAccountFilterRequest
{
}
