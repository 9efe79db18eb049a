namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The plan of a customer subscription.</summary>
public enum SubscriptionPlan
{
}
