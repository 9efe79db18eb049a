/*
 * Carries customer data for the CRM dashboard. CustomerInsightDto is a read model that combines
 * contact details, purchase totals, segment, preferences, loyalty balances and marketing settings.
 * Three request classes carry smaller subsets: one to change preferences, one to change consent,
 * and one to filter and page customers. The classes hold no logic and share only enum types and
 * the customer Guid key.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.CRM;

/// <summary>
/// Comprehensive customer insight for CRM dashboard
/// </summary>
public class CustomerInsightDto
{
    public Guid Id { get; set; }

    // Basic Info
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? FullName { get; set; }
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }

    // Purchase Analytics
    public int TotalOrders { get; set; }
    public decimal TotalSpent { get; set; }
    public decimal AverageOrderValue { get; set; }
    public DateTime? FirstOrderDate { get; set; }
    public DateTime? LastOrderDate { get; set; }
    /// <summary>
    /// This is a plain int beside the nullable LastOrderDate, so a customer with no orders still
    /// holds a number here (0 unless set) rather than null.
    /// </summary>
    public int DaysSinceLastVisit { get; set; }

    // Segmentation
    public VisitFrequency VisitFrequency { get; set; }
    public CustomerSegment CustomerSegment { get; set; }

    // Preferences
    public OrderType? PreferredOrderType { get; set; }
    /// <summary>
    /// Both lists are nullable, so null and an empty list are separate states that a reader must
    /// handle.
    /// </summary>
    public List<string>? DietaryPreferences { get; set; }
    public List<string>? Tags { get; set; }

    // Loyalty
    public int LoyaltyPoints { get; set; }
    public int LifetimePoints { get; set; }
    public int PointsExpiringSoon { get; set; }
    public DateTime? NextPointsExpiryDate { get; set; }

    // Marketing
    public bool MarketingConsent { get; set; }
    public string? PreferredCommunicationChannel { get; set; }

    // Notes
    public string? CrmNotes { get; set; }
}

/// <summary>
/// Request to update customer preferences
/// </summary>
public class UpdateCustomerPreferencesRequest
{
    public Guid CustomerId { get; set; }
    public List<string>? DietaryPreferences { get; set; }
    public List<string>? Tags { get; set; }
    public string? CrmNotes { get; set; }
}

/// <summary>
/// Request to update marketing consent
/// </summary>
public class UpdateMarketingConsentRequest
{
    public Guid CustomerId { get; set; }
    public bool MarketingConsent { get; set; }
    public string? PreferredChannel { get; set; }
}

/// <summary>
/// Filter options for customer search
/// </summary>
public class CustomerInsightFilterRequest
{
    /// <summary>
    /// Every filter is nullable, so an unset criterion can be told apart from zero, false or the
    /// first enum member.
    /// </summary>
    public CustomerSegment? Segment { get; set; }
    public VisitFrequency? VisitFrequency { get; set; }
    public bool? MarketingConsent { get; set; }
    public decimal? MinTotalSpent { get; set; }
    public decimal? MaxTotalSpent { get; set; }
    public int? MinOrders { get; set; }
    public int? DaysSinceLastVisit { get; set; }
    public string? SearchTerm { get; set; }
    /// <summary>
    /// Unlike the filters, these are non-nullable and start at 1 and 20, so a new request that sets
    /// neither still has a concrete page and size.
    /// </summary>
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}
