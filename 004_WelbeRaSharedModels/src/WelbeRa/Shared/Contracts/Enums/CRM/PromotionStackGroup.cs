namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The group that decides which promotions may stack.</summary>
public enum PromotionStackGroup
{
}
