namespace WelbeRa.Shared.Models.Finance.BankAccounts;

/// <summary>
/// Short form of a bank account, for lists.
/// </summary>
public class BankAccountSummaryDto
{
}
