namespace WelbeRa.Shared.Models.Finance.BankAccounts;

/// <summary>
/// Paging and filter options for listing bank transaction records.
/// </summary>
public class BankTransactionFilterRequest
{
}
