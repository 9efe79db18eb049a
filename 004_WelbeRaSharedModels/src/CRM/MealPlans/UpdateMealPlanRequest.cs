namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// Changes to an existing meal plan.
/// </summary>
public class UpdateMealPlanRequest
{
    public Guid Id { get; set; }
}
