namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The kind of a loyalty points transaction.</summary>
public enum LoyaltyTransactionType
{
}
