using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Comprehensive customer segmentation report for hospitality businesses
/// </summary>
public class CustomerSegmentationReportDto
{
    /// <summary>
    /// A point-in-time snapshot with no start date, unlike the retention and loyalty reports, which
    /// cover a window.
    /// </summary>
    public DateTime AsOfDate { get; set; }
    public int TotalCustomers { get; set; }

    // Segment Distribution
    public List<SegmentDistributionDto> SegmentDistribution { get; set; } = new();

    // Segment Movement/Trends
    public List<SegmentMovementDto> SegmentMovement { get; set; } = new();

    // RFM Analysis
    public RfmAnalysisDto RfmAnalysis { get; set; } = new();

    // Segment Performance
    public List<SegmentPerformanceDto> SegmentPerformance { get; set; } = new();
}

/// <summary>
/// Customer movement between segments over time
/// </summary>
public class SegmentMovementDto
{
    public CustomerSegment FromSegment { get; set; }
    public CustomerSegment ToSegment { get; set; }
    public int CustomerCount { get; set; }
    /// <summary>
    /// Free text rather than an enum, so consumers comparing it must match the exact spelling used
    /// when it is filled in.
    /// </summary>
    public string MovementType { get; set; } = string.Empty; // "Upgrade", "Downgrade", "Stable"
}

/// <summary>
/// RFM (Recency, Frequency, Monetary) analysis results
/// </summary>
public class RfmAnalysisDto
{
    public List<RfmDistributionDto> RecencyDistribution { get; set; } = new();
    public List<RfmDistributionDto> FrequencyDistribution { get; set; } = new();
    public List<RfmDistributionDto> MonetaryDistribution { get; set; } = new();
    public List<RfmScoreDto> TopRfmCustomers { get; set; } = new();
}

/// <summary>
/// Distribution score for RFM analysis
/// </summary>
public class RfmDistributionDto
{
    /// <summary>
    /// One row per score bucket; the same shape is reused for recency, frequency and monetary
    /// lists, so Label gives the meaning.
    /// </summary>
    public int Score { get; set; }
    public int CustomerCount { get; set; }
    public decimal Percentage { get; set; }
    public string Label { get; set; } = string.Empty;
}

/// <summary>
/// Performance metrics for each segment
/// </summary>
public class SegmentPerformanceDto
{
    public CustomerSegment Segment { get; set; }
    public string SegmentName { get; set; } = string.Empty;
    public int CustomerCount { get; set; }
    public decimal AverageOrderValue { get; set; }
    public decimal AverageOrdersPerMonth { get; set; }
    /// <summary>
    /// Decimal average gap; a customer with a single order has no gap to contribute.
    /// </summary>
    public decimal AverageDaysBetweenOrders { get; set; }
    public decimal LoyaltyPointsEarned { get; set; }
    public decimal RedemptionRate { get; set; }
    public decimal AverageNpsScore { get; set; }
}
