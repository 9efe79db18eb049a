namespace WelbeRa.Shared.Models.Finance.BankAccounts;

/// <summary>
/// A bank account as the API returns it.
/// </summary>
public class BankAccountDto
{
}
