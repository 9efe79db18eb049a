using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Comprehensive customer retention analysis report for hospitality businesses
/// </summary>
public class CustomerRetentionReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }

    // Overview Metrics
    public int TotalActiveCustomers { get; set; }
    /// <summary>
    /// Kept apart from TotalActiveCustomers, so a return rate is a ratio of the two rather than a
    /// stored flag on each customer.
    /// </summary>
    public int ReturningCustomers { get; set; }
    public decimal RetentionRate { get; set; }
    /// <summary>
    /// Stored on its own, not derived from RetentionRate, so the two are not forced to sum to 100
    /// by this type.
    /// </summary>
    public decimal ChurnRate { get; set; }
    public int AtRiskCustomerCount { get; set; }
    public int LostCustomerCount { get; set; }
    public int ReactivatedCustomers { get; set; }
    public decimal ReactivationRate { get; set; }

    // Cohort Analysis
    public List<RetentionCohortDto> CohortAnalysis { get; set; } = new();

    // Frequency Breakdown
    public List<VisitFrequencyBreakdownDto> FrequencyBreakdown { get; set; } = new();

    // Top Risk Customers
    public List<AtRiskCustomerDto> TopAtRiskCustomers { get; set; } = new();
}

/// <summary>
/// Retention metrics for customer cohorts (month 1, month 3, month 6)
/// </summary>
public class RetentionCohortDto
{
    public string CohortPeriod { get; set; } = string.Empty; // "January 2025"
    public int InitialCustomers { get; set; }
    /// <summary>
    /// Month counts are absolute customer numbers, not percentages; each should not exceed
    /// InitialCustomers for the same cohort.
    /// </summary>
    public int Month1Retained { get; set; }
    public int Month2Retained { get; set; }
    public int Month3Retained { get; set; }
    public int Month6Retained { get; set; }
    public decimal RetentionPercentage { get; set; }
}

/// <summary>
/// Customer at risk of churning
/// </summary>
public class AtRiskCustomerDto
{
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = string.Empty;
    /// <summary>
    /// Whole days only; a customer seen earlier today reads as zero.
    /// </summary>
    public int DaysSinceLastVisit { get; set; }
    public decimal TotalLifetimeSpend { get; set; }
    public int TotalOrders { get; set; }
    public CustomerSegment CurrentSegment { get; set; }
}
