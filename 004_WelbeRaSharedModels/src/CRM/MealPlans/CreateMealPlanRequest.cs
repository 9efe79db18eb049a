namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// Input for creating a meal plan.
/// </summary>
public class CreateMealPlanRequest
{
}
