namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>What makes a promotion offer apply.</summary>
public enum PromotionTrigger
{
}
