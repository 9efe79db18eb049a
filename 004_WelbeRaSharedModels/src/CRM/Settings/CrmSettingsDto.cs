/*
 * Holds CRM configuration: display labels, points earning and expiry, lapsed and at-risk day
 * thresholds, feedback and campaign timing, consent, and message templates. CrmSettingsDto is the
 * read shape. UpdateCrmSettingsRequest carries the same fields without Id and starts with
 * identical initial values.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Settings;

/// <summary>
/// DTO for CRM settings
/// </summary>
public class CrmSettingsDto
{
    public Guid Id { get; set; }
    public CrmIndustryType IndustryType { get; set; }
    public string CustomerLabel { get; set; } = "Customer";
    public string PointsLabel { get; set; } = "Points";
    public string RewardsLabel { get; set; } = "Rewards";
    /// <summary>
    /// Decimal, so a fractional rate such as 0.5 fits.
    /// </summary>
    public decimal DefaultPointsPerCurrencyUnit { get; set; } = 1;
    public int PointExpiryDays { get; set; } = 365;
    public int MinimumRedemptionPoints { get; set; } = 100;
    public bool EnablePointsOnDiscountedOrders { get; set; } = true;
    public bool EnableAutoProfileEnrichment { get; set; } = true;
    /// <summary>
    /// The initial values put DaysToConsiderAtRisk (30) below DaysToConsiderLapsed (60). Nothing
    /// here keeps that order if either value is changed.
    /// </summary>
    public int DaysToConsiderLapsed { get; set; } = 60;
    public int DaysToConsiderAtRisk { get; set; } = 30;
    /// <summary>
    /// This is the only bool without an initializer, so it starts false while the other feature
    /// flags start true.
    /// </summary>
    public bool AutoSendFeedbackRequest { get; set; }
    public bool FeedbackQrCodeEnabled { get; set; } = true;
    /// <summary>
    /// Measured in hours, unlike the other expiry settings, which are in days; 72 hours is three
    /// days.
    /// </summary>
    public int FeedbackTokenExpiryHours { get; set; } = 72;
    public int DefaultCampaignExpiryDays { get; set; } = 30;
    public bool RequireMarketingConsent { get; set; } = true;
    public string? WelcomeMessageTemplate { get; set; }
    public string? BirthdayMessageTemplate { get; set; }
    public string? PointsExpiryReminderTemplate { get; set; }
    public string? FeedbackRequestTemplate { get; set; }
}

/// <summary>
/// Request to update CRM settings
/// </summary>
public class UpdateCrmSettingsRequest
{
    public CrmIndustryType IndustryType { get; set; }
    /// <summary>
    /// The initial values match CrmSettingsDto, so a new request whose caller sets nothing holds
    /// the same defaults rather than empty labels and zero thresholds.
    /// </summary>
    public string CustomerLabel { get; set; } = "Customer";
    public string PointsLabel { get; set; } = "Points";
    public string RewardsLabel { get; set; } = "Rewards";
    public decimal DefaultPointsPerCurrencyUnit { get; set; } = 1;
    public int PointExpiryDays { get; set; } = 365;
    public int MinimumRedemptionPoints { get; set; } = 100;
    public bool EnablePointsOnDiscountedOrders { get; set; } = true;
    public bool EnableAutoProfileEnrichment { get; set; } = true;
    public int DaysToConsiderLapsed { get; set; } = 60;
    public int DaysToConsiderAtRisk { get; set; } = 30;
    public bool AutoSendFeedbackRequest { get; set; }
    public bool FeedbackQrCodeEnabled { get; set; } = true;
    public int FeedbackTokenExpiryHours { get; set; } = 72;
    public int DefaultCampaignExpiryDays { get; set; } = 30;
    public bool RequireMarketingConsent { get; set; } = true;
    public string? WelcomeMessageTemplate { get; set; }
    public string? BirthdayMessageTemplate { get; set; }
    public string? PointsExpiryReminderTemplate { get; set; }
    public string? FeedbackRequestTemplate { get; set; }
}
