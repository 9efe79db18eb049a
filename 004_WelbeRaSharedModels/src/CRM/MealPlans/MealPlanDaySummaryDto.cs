namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// End-of-day rollup so staff can reconcile what was sold to prepaid subscribers,
/// what was collected, and what is still outstanding — without scrolling
/// through every individual customer's running tab.
/// </summary>
public class MealPlanDaySummaryDto
{
    public DateTime Date { get; set; }

    /// <summary>Prepaid plans sold (subscriptions whose <c>SubscribedAt</c> falls on <see cref="Date"/>).</summary>
    public int SubscriptionsSold { get; set; }

    /// <summary>Combined plan price of those subscriptions.</summary>
    public decimal PlanRevenue { get; set; }

    /// <summary>Sum of <c>DeliveryFee</c> across subscriptions starting on <see cref="Date"/>.</summary>
    public decimal DeliveryFees { get; set; }

    /// <summary><see cref="PlanRevenue"/> + <see cref="DeliveryFees"/>.</summary>
    public decimal TotalBilled => PlanRevenue + DeliveryFees;

    /// <summary>Sum of <c>AmountPaid</c> across the day's new subscriptions.</summary>
    public decimal Collected { get; set; }

    /// <summary><see cref="TotalBilled"/> minus <see cref="Collected"/> — what's still owed today.</summary>
    public decimal Outstanding { get; set; }

    /// <summary>Count of subscriptions that include home delivery.</summary>
    public int DeliverySubscriptions { get; set; }

    /// <summary>Meals actually served to walk-in or seated customers today.</summary>
    public int MealsServed { get; set; }

    /// <summary>Meals actually delivered to drivers/dispatch for delivery subscribers today.</summary>
    public int MealsDelivered { get; set; }

    /// <summary>Plan-mix breakdown of today's new sales.</summary>
    public List<MealPlanDaySummaryLine> ByPlan { get; set; } = new();
}

/// <summary>
/// One row per plan sold today; Count times price should add up to Total, and the rows together
/// should match SubscriptionsSold.
/// </summary>
public class MealPlanDaySummaryLine
{
    public string? PlanName { get; set; }
    public int Count { get; set; }
    public decimal Total { get; set; }
}
