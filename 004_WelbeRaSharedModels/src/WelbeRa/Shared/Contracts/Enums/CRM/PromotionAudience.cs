namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>Who a promotion offer applies to.</summary>
public enum PromotionAudience
{
}
