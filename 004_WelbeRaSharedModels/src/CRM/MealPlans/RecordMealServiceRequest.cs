using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

public class RecordMealServiceRequest
{
    public MealPeriod MealPeriod { get; set; }

    /// <summary>Optional override — defaults to the subscription's delivery-vs-dining choice for the supplied meal period.</summary>
    public bool? Delivered { get; set; }

    /// <summary>
    /// Null leaves the date to the service handling the request.
    /// </summary>
    public DateTime? ServiceDate { get; set; }
    /// <summary>
    /// Optional; null leaves the branch unspecified on the request.
    /// </summary>
    public Guid? BranchId { get; set; }
    public string? Notes { get; set; }
}
