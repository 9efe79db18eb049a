namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The state of a meal plan subscription.</summary>
public enum MealPlanSubscriptionStatus
{
}
