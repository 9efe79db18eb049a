/*
 * Carries subscription changes. UpdateSubscriptionRequest resends the plan, features, limits and
 * billing details but no dates, while ActivateSubscriptionRequest carries a required start date
 * and an optional end date.
 */
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Subscriptions;

/// <summary>
/// Request to update an existing subscription
/// </summary>
public class UpdateSubscriptionRequest
{
    [Required]
    public SubscriptionPlan PlanType { get; set; }
    
    public bool HasCrmModule { get; set; }
    public bool HasLoyaltyProgram { get; set; }
    public bool HasCampaigns { get; set; }
    public bool HasFeedback { get; set; }
    
    /// <summary>
    /// Required has no effect on these ints because they cannot be null. Only Range rejects values,
    /// for example -1 or 10001.
    /// </summary>
    [Required]
    [Range(0, 10000)]
    public int MaxCampaignsPerMonth { get; set; }
    
    [Required]
    [Range(0, 10000)]
    public int MaxLoyaltyRewards { get; set; }
    
    [Required]
    [Range(0, 10000)]
    public int MaxCustomerSegments { get; set; }
    
    [EmailAddress]
    public string? BillingEmail { get; set; }
    
    public string? Notes { get; set; }
}

/// <summary>
/// Request to activate a subscription
/// </summary>
public class ActivateSubscriptionRequest
{
    [Required]
    public DateTime StartDate { get; set; }
    
    public DateTime? EndDate { get; set; }
}
