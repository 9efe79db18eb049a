using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// A sellable prepaid plan covering one or more meal periods per day across a date window.
/// The restaurant is open 24/7, so a plan is just a bundle of meal entitlements
/// (e.g. "breakfast + lunch + dinner for 30 days") rather than a hotel day-rate.
/// </summary>
public class MealPlanDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }

    /// <summary>Flat package price charged once when the customer subscribes.</summary>
    public decimal Price { get; set; }

    /// <summary>
    /// Which meal periods this plan covers each day. A plan must include at
    /// least one — there's no "plan with zero meals" sale.
    /// </summary>
    public bool IncludesBreakfast { get; set; }
    public bool IncludesLunch { get; set; }
    public bool IncludesDinner { get; set; }

    /// <summary>Total distinct meal services on one day (1–3). Each service can be redeemed once a day.</summary>
    public int MealsPerDay { get; set; }

    public bool IsActive { get; set; }
    public int DisplayOrder { get; set; }

    /// <summary>
    /// The Catalogue MenuItem catering card for this plan — its public-facing
    /// image, description, and catalogue presence. Mirrors the loyalty-reward
    /// -> Catalogue link (see <see cref="Promotions.PromotionOfferDto"/>).
    /// </summary>
    public Guid MenuItemId { get; set; }

    public DateTime CreatedOn { get; set; }
    public DateTime? LastModifiedOn { get; set; }

    /// <summary>The meal periods this plan covers, in service order.</summary>
    public IEnumerable<MealPeriod> IncludedPeriods
    {
        // Yields in a fixed breakfast, lunch, dinner order regardless of how the flags were set,
        // and is empty when no flag is true.
        get
        {
            if (IncludesBreakfast) yield return MealPeriod.Breakfast;
            if (IncludesLunch) yield return MealPeriod.Lunch;
            if (IncludesDinner) yield return MealPeriod.Dinner;
        }
    }
}

/// <summary>
/// One actual meal service redeemed against a subscription — the operational
/// proof that someone walked in and got a meal, distinct from the accrual-based
/// ledger charge.
/// </summary>
public class MealPlanRedemptionDto
{
    public Guid Id { get; set; }
    public Guid SubscriptionId { get; set; }
    public Guid CustomerId { get; set; }
    /// <summary>
    /// The day the meal was for, kept apart from ServedAt so a late redemption still counts against
    /// the right service day.
    /// </summary>
    public DateTime ServiceDate { get; set; }
    public MealPeriod MealPeriod { get; set; }
    public Guid? BranchId { get; set; }
    public bool WasDelivered { get; set; }
    /// <summary>
    /// Only meaningful when WasDelivered is true; a served meal leaves it null.
    /// </summary>
    public Guid? DeliveryAddressId { get; set; }
    public Guid ServedBy { get; set; }
    public DateTime ServedAt { get; set; }
    public string? Notes { get; set; }
}
