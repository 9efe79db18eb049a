namespace WelbeRa.Shared.Contracts.Enums.Finance;

/// <summary>The kind of a chart-of-accounts account.</summary>
public enum AccountType
{
}
