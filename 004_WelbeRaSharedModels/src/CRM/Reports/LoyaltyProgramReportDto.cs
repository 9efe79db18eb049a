/*
 * Shapes a loyalty programme report over StartDate to EndDate: headline counts and point totals, a
 * list of per-reward redemption rows and a list of top point earners. Point totals use long, while
 * customer counts use int.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Comprehensive loyalty program performance report for hospitality businesses
/// </summary>
public class LoyaltyProgramReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }

    // Overview Metrics
    public int TotalEnrolledCustomers { get; set; }
    public int NewEnrollments { get; set; }
    public decimal EnrollmentGrowthRate { get; set; }
    public long TotalPointsEarned { get; set; }
    public long TotalPointsRedeemed { get; set; }
    public long TotalPointsExpired { get; set; }
    /// <summary>
    /// OutstandingPoints is stored, not computed from the earned, redeemed and expired totals, and
    /// PointsLiabilityValue is a separate money figure.
    /// </summary>
    public long OutstandingPoints { get; set; }
    public decimal PointsLiabilityValue { get; set; }

    // Redemption Analysis
    public List<RedemptionAnalysisDto> RedemptionBreakdown { get; set; } = new();
    public decimal AveragePointsPerRedemption { get; set; }
    public decimal RedemptionRate { get; set; }

    // Active Users
    public int ActiveLoyaltyMembers { get; set; }
    public decimal LoyaltyMemberSpendLift { get; set; }
    public decimal LoyaltyMemberVisitLift { get; set; }

    // Top Customers
    public List<TopLoyaltyMemberDto> TopPointEarners { get; set; } = new();
}

/// <summary>
/// Analysis of reward redemptions
/// </summary>
public class RedemptionAnalysisDto
{
    public Guid RewardId { get; set; }
    public string RewardName { get; set; } = string.Empty;
    public int TimesRedeemed { get; set; }
    /// <summary>
    /// PointsRedeemed is long like the report totals, so a reward's points can be set against
    /// TotalPointsRedeemed without narrowing; Percentage is stored alongside it.
    /// </summary>
    public long PointsRedeemed { get; set; }
    public decimal Percentage { get; set; }
}
