/*
 * Carries only an optional cancellation reason.
 */
namespace WelbeRa.Shared.Models.CRM.MealPlans;

public class CancelMealPlanSubscriptionRequest
{
    public string? Reason { get; set; }
}
