namespace WelbeRa.Shared.Models.Finance.BankAccounts;

/// <summary>
/// A bank transaction as the API returns it.
/// </summary>
public class BankTransactionDto
{
}
