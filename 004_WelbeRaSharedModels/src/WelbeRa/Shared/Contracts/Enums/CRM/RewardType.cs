namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The kind of a loyalty reward.</summary>
public enum RewardType
{
}
