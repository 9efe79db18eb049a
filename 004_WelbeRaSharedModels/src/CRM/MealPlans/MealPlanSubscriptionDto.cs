/*
 * Read model of a customer's meal plan subscription, covering meals, delivery and container fees,
 * period, payment and redemptions. Small derived members answer display and delivery questions
 * from the stored flags, and none of them change any state.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

public class MealPlanSubscriptionDto
{
    public Guid Id { get; set; }
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = null!;
    public string? CustomerPhone { get; set; }
    public Guid MealPlanId { get; set; }
    public string PlanName { get; set; } = null!;
    public decimal Price { get; set; }

    public bool IncludesBreakfast { get; set; }
    public bool IncludesLunch { get; set; }
    public bool IncludesDinner { get; set; }
    public int MealsPerDay { get; set; }

    public bool DeliverBreakfast { get; set; }
    public bool DeliverLunch { get; set; }
    public bool DeliverDinner { get; set; }
    public decimal DeliveryFee { get; set; }
    public bool IncludesContainers { get; set; }
    public decimal ContainerFee { get; set; }

    public Guid? DeliveryAddressId { get; set; }
    public string? DeliveryAddressLine { get; set; }
    public string? DeliveryArea { get; set; }
    public double? DeliveryLatitude { get; set; }
    public double? DeliveryLongitude { get; set; }

    public DateTime PeriodStart { get; set; }
    public DateTime PeriodEnd { get; set; }

    /// <summary>
    /// Shows the year only once when both dates fall in the same year ("d MMM - d MMM yyyy"), and
    /// on both sides when they don't. Month names follow the current culture.
    /// </summary>
    public string PeriodLabel => PeriodStart.Year != PeriodEnd.Year
        ? $"{PeriodStart:d MMM yyyy} - {PeriodEnd:d MMM yyyy}"
        : $"{PeriodStart:d MMM} - {PeriodEnd:d MMM yyyy}";

    /// <summary>
    /// Compares calendar dates only, ignoring time of day. With PeriodEnd on the 30th and a date on
    /// the 28th it returns 2. On the end date itself it returns 0, and after it the result is
    /// negative.
    /// </summary>
    public int DaysRemainingOn(DateTime date) => (PeriodEnd.Date - date.Date).Days;

    public MealPlanSubscriptionStatus Status { get; set; }
    public bool IsExpired { get; set; }

    public Guid? OrderId { get; set; }
    public string? OrderNumber { get; set; }
    public bool OrderIsPaid { get; set; }
    public decimal AmountPaid { get; set; }
    public decimal BalanceDue { get; set; }

    public DateTime? ActivatedOn { get; set; }
    public DateTime? CancelledOn { get; set; }
    public string? CancellationReason { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
    public int MealsServed { get; set; }

    /// <summary>
    /// A shared static amount kept apart from the per-subscription ContainerFee. TotalPrice adds
    /// ContainerFee, not this.
    /// </summary>
    public static readonly decimal SpecialContainersFee = 5.000m;
    /// <summary>
    /// Adds the plan price and both fees, for example 100 + 10 + 5 = 115. Payments are not
    /// subtracted, so it differs from BalanceDue.
    /// </summary>
    public decimal TotalPrice => Price + DeliveryFee + ContainerFee;

    /// <summary>
    /// Checks only the Deliver flag for the period, not whether the plan includes that meal. Any
    /// other period value returns false.
    /// </summary>
    public bool IsDelivered(MealPeriod period) => period switch
    {
        MealPeriod.Breakfast => DeliverBreakfast,
        MealPeriod.Lunch => DeliverLunch,
        MealPeriod.Dinner => DeliverDinner,
        _ => false
    };

    /// <summary>
    /// Yields a period only if it is both included and marked for delivery, always in breakfast,
    /// lunch, dinner order. It is re-evaluated on each enumeration.
    /// </summary>
    public IEnumerable<MealPeriod> DeliveredPeriods
    {
        get
        {
            if (IncludesBreakfast && DeliverBreakfast) yield return MealPeriod.Breakfast;
            if (IncludesLunch && DeliverLunch) yield return MealPeriod.Lunch;
            if (IncludesDinner && DeliverDinner) yield return MealPeriod.Dinner;
        }
    }

    /// <summary>
    /// True only when at least one period is both included and delivered. A Deliver flag on a meal
    /// the plan does not include does not count.
    /// </summary>
    public bool HasAnyDelivery => DeliveredPeriods.Any();

    /// <summary>
    /// False when the balance is zero or negative.
    /// </summary>
    public bool HasOutstandingBalance => BalanceDue > 0;

    public IEnumerable<MealPeriod> IncludedPeriods
    {
        get
        {
            if (IncludesBreakfast) yield return MealPeriod.Breakfast;
            if (IncludesLunch) yield return MealPeriod.Lunch;
            if (IncludesDinner) yield return MealPeriod.Dinner;
        }
    }

    public List<MealPlanRedemptionDto> Redemptions { get; set; } = [];
}
