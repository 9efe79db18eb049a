namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>A meal of the day a meal plan can include.</summary>
public enum MealPeriod
{
    Breakfast,
    Lunch,
    Dinner
}
