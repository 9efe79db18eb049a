using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// "Is this customer covered today?" — for a staff member scanning a
/// tablet at the entrance. Whether the customer has an active subscription,
/// which meals are included, what delivery was scheduled, and what's already
/// been redeemed today (so staff can see at a glance whether lunch was
/// already collected and avoid double-serving).
/// </summary>
public class CustomerMealPlanStatusDto
{
    public Guid CustomerId { get; set; }
    public DateTime Date { get; set; }

    /// <summary>
    /// True if there's an active subscription covering <see cref="Date"/>.
    /// </summary>
    public bool HasCurrent => Current is not null;

    public MealPlanSubscriptionDto? Current { get; set; }

    /// <summary>
    /// Per-meal status for today: which meals were included on the
    /// subscription and which have already been redeemed. Anything not
    /// included or already redeemed is not offered again.
    /// </summary>
    public List<MealServiceStatusDto> Meals { get; set; } = new();

    /// <summary>Subscriptions awaiting payment, in case the customer has buy-now-pay-later options.</summary>
    public List<MealPlanSubscriptionDto> PendingPayment { get; set; } = new();

    /// <summary>Upcoming subscriptions starting after <see cref="Date"/>, so cashiers can sign a customer up early.</summary>
    public List<MealPlanSubscriptionDto> Upcoming { get; set; } = new();
}

public class MealServiceStatusDto
{
    public MealPeriod MealPeriod { get; set; }
    /// <summary>
    /// Included comes from the plan; Delivered and Served record what has happened so far today for
    /// that period.
    /// </summary>
    public bool Included { get; set; }
    public bool Delivered { get; set; }
    public bool Served { get; set; }
    /// <summary>
    /// Set together with ServedAt once the meal is redeemed; both stay null while the meal is still
    /// available.
    /// </summary>
    public Guid? RedemptionId { get; set; }
    public DateTime? ServedAt { get; set; }
}
