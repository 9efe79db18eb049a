namespace WelbeRa.Shared.Contracts.Enums.Finance;

/// <summary>The kind of a bank account transaction.</summary>
public enum BankTransactionType
{
}
