using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Comprehensive feedback and satisfaction analysis report for hospitality businesses
/// </summary>
public class FeedbackAnalysisReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }

    // Overview Metrics
    public int TotalFeedbackReceived { get; set; }
    public decimal AverageRating { get; set; }
    public decimal NpsScore { get; set; }
    /// <summary>
    /// Whole number rather than decimal, unlike the other rates in this report, so any fractional
    /// part is lost.
    /// </summary>
    public int ResponseRate { get; set; }
    public int PendingFollowUp { get; set; }
    public int CompletedFollowUp { get; set; }
    /// <summary>
    /// Unit of time is not fixed by this type; producer and consumer must agree on it.
    /// </summary>
    public decimal AverageResponseTime { get; set; }

    // Rating Distribution
    public List<RatingDistributionDto> RatingDistribution { get; set; } = new();

    // Source Analysis
    public List<FeedbackSourceBreakdownDto> SourceBreakdown { get; set; } = new();

    // Trend Analysis
    public List<FeedbackTrendDto> TrendOverTime { get; set; } = new();

    // Common Themes
    public List<FeedbackThemeDto> CommonThemes { get; set; } = new();
}

/// <summary>
/// Feedback breakdown by source
/// </summary>
public class FeedbackSourceBreakdownDto
{
    public FeedbackSource Source { get; set; }
    public string SourceName { get; set; } = string.Empty;
    public int Count { get; set; }
    public decimal AverageRating { get; set; }
    public decimal Percentage { get; set; }
}

/// <summary>
/// Feedback trend over time
/// </summary>
public class FeedbackTrendDto
{
    public DateTime Date { get; set; }
    /// <summary>
    /// Label only for display; sorting by it as text works for the zero-padded forms shown, but
    /// Date is the value to order on.
    /// </summary>
    public string PeriodLabel { get; set; } = string.Empty; // "2025-W03", "2025-01"
    public int FeedbackCount { get; set; }
    public decimal AverageRating { get; set; }
    public decimal NpsScore { get; set; }
}

/// <summary>
/// Common themes from customer comments
/// </summary>
public class FeedbackThemeDto
{
    public string Theme { get; set; } = string.Empty;
    public int MentionCount { get; set; }
    public decimal Percentage { get; set; }
    /// <summary>
    /// Plain string, so a theme with an unexpected spelling still binds without error.
    /// </summary>
    public string Sentiment { get; set; } = string.Empty; // Positive, Neutral, Negative
}
