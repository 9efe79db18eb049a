/*
 * Shapes a customer lifetime value report: one CustomerLifetimeValueReportDto holds overall
 * figures as of AsOfDate plus three lists of per-segment rows, per-customer rows and value-range
 * rows. It holds data only; every figure is set by whoever fills it and none is computed here, so
 * totals and percentages are not kept consistent by these types.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Comprehensive customer lifetime value (CLV) analysis report for hospitality businesses
/// </summary>
public class CustomerLifetimeValueReportDto
{
    public DateTime AsOfDate { get; set; }

    // Overview Metrics
    public decimal AverageLifetimeValue { get; set; }
    public decimal MedianLifetimeValue { get; set; }
    public decimal TotalCustomerValue { get; set; }
    public decimal ProjectedAnnualValue { get; set; }
    /// <summary>
    /// AverageCustomerLifespan and AveragePurchaseFrequency are plain decimals with no unit fixed
    /// by the type.
    /// </summary>
    public decimal AverageCustomerLifespan { get; set; }
    public decimal AveragePurchaseFrequency { get; set; }

    // Segment Analysis
    public List<SegmentClvDto> SegmentBreakdown { get; set; } = new();

    // Top Customers
    public List<CustomerClvDto> TopCustomers { get; set; } = new();

    // Value Distribution
    public List<ClvDistributionDto> ValueDistribution { get; set; } = new();
}

/// <summary>
/// CLV metrics broken down by customer segment
/// </summary>
public class SegmentClvDto
{
    public CustomerSegment Segment { get; set; }
    /// <summary>
    /// SegmentName is stored apart from Segment and defaults to empty text, rather than being
    /// derived from the enum as OfferTypeName is.
    /// </summary>
    public string SegmentName { get; set; } = string.Empty;
    public int CustomerCount { get; set; }
    public decimal AverageClv { get; set; }
    public decimal TotalClv { get; set; }
    public decimal AverageOrderValue { get; set; }
    public decimal AverageOrdersPerCustomer { get; set; }
    /// <summary>
    /// PercentageOfTotalValue is stored, not computed from TotalClv.
    /// </summary>
    public decimal PercentageOfTotalValue { get; set; }
}

/// <summary>
/// Individual customer CLV details
/// </summary>
public class CustomerClvDto
{
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = string.Empty;
    /// <summary>
    /// Email and Phone are nullable while CustomerName defaults to empty text, so a row can exist
    /// without contact details.
    /// </summary>
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public decimal LifetimeValue { get; set; }
    public int TotalOrders { get; set; }
    public decimal AverageOrderValue { get; set; }
    public DateTime? FirstOrderDate { get; set; }
    public DateTime? LastOrderDate { get; set; }
    public int CustomerAgeMonths { get; set; }
    public CustomerSegment Segment { get; set; }
    public int LoyaltyPoints { get; set; }
}

/// <summary>
/// Distribution of CLV values in ranges
/// </summary>
public class ClvDistributionDto
{
    /// <summary>
    /// Range is a display label stored beside MinValue and MaxValue; nothing here keeps the three
    /// in step.
    /// </summary>
    public string Range { get; set; } = string.Empty;
    public decimal MinValue { get; set; }
    public decimal MaxValue { get; set; }
    public int CustomerCount { get; set; }
    public decimal Percentage { get; set; }
}
