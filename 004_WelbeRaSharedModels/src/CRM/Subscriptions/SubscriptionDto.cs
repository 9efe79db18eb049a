/*
 * Read model for a subscription: the plan, feature switches, limits, dates and billing details,
 * together with Id, IsActive and CreatedOn.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Subscriptions;

/// <summary>
/// Subscription information DTO
/// </summary>
public class SubscriptionDto
{
    public Guid Id { get; set; }
    public SubscriptionPlan PlanType { get; set; }
    public bool HasCrmModule { get; set; }
    public bool HasLoyaltyProgram { get; set; }
    public bool HasCampaigns { get; set; }
    public bool HasFeedback { get; set; }
    public int MaxCampaignsPerMonth { get; set; }
    public int MaxLoyaltyRewards { get; set; }
    public int MaxCustomerSegments { get; set; }
    public DateTime SubscriptionStartDate { get; set; }
    /// <summary>
    /// Nullable, so a subscription can have a start date with no end date. IsActive is a separate
    /// flag, not derived from these dates.
    /// </summary>
    public DateTime? SubscriptionEndDate { get; set; }
    public bool IsActive { get; set; }
    public string? BillingEmail { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
}
