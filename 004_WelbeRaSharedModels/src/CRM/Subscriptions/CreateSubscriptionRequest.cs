/*
 * Carries the plan, feature switches, limits, dates and billing contact for a new subscription,
 * checked with DataAnnotations attributes.
 */
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Subscriptions;

/// <summary>
/// Request to create a new subscription
/// </summary>
public class CreateSubscriptionRequest
{
    /// <summary>
    /// Required never fails on a non-nullable enum, int or DateTime, because those values cannot be
    /// null. The inclusive Range of 0 to 10000 is what actually limits the counts.
    /// </summary>
    [Required]
    public SubscriptionPlan PlanType { get; set; }
    
    public bool HasCrmModule { get; set; }
    public bool HasLoyaltyProgram { get; set; }
    public bool HasCampaigns { get; set; }
    public bool HasFeedback { get; set; }
    
    [Required]
    [Range(0, 10000)]
    public int MaxCampaignsPerMonth { get; set; }
    
    [Required]
    [Range(0, 10000)]
    public int MaxLoyaltyRewards { get; set; }
    
    [Required]
    [Range(0, 10000)]
    public int MaxCustomerSegments { get; set; }
    
    [Required]
    public DateTime SubscriptionStartDate { get; set; }
    
    public DateTime? SubscriptionEndDate { get; set; }
    
    /// <summary>
    /// EmailAddress lets null pass, so only a supplied address is checked for format.
    /// </summary>
    [EmailAddress]
    public string? BillingEmail { get; set; }
    
    public string? Notes { get; set; }
}
