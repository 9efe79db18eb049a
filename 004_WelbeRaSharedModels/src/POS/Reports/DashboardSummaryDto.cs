/*
 * Gives a branch's dashboard snapshot as of a moment: live counts, today's totals in a
 * TodayMetricsDto, and two ComparisonMetricsDto instances for yesterday and last week. The nested
 * objects start as new instances, so Today, VsYesterday and VsLastWeek are not null on a fresh
 * object.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class DashboardSummaryDto
{
    public DateTime AsOf { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;

    // Real-time metrics
    public int OpenOrders { get; set; }
    public int OccupiedTables { get; set; }
    public int TotalTables { get; set; }
    public int ActiveShifts { get; set; }
    public int Items86d { get; set; }
    public int PendingReservations { get; set; }

    // Today's metrics
    public TodayMetricsDto Today { get; set; } = new();

    // Comparison metrics
    public ComparisonMetricsDto VsYesterday { get; set; } = new();
    public ComparisonMetricsDto VsLastWeek { get; set; } = new();
}

public class TodayMetricsDto
{
    public decimal NetSales { get; set; }
    public int OrderCount { get; set; }
    public int GuestCount { get; set; }
    public decimal AverageCheck { get; set; }
    public decimal Tips { get; set; }
}

public class ComparisonMetricsDto
{
    public decimal SalesDifference { get; set; }
    /// <summary>
    /// The growth figures are decimals while OrderDifference is an int, and nothing in this type
    /// computes any of them.
    /// </summary>
    public decimal SalesGrowthPercentage { get; set; }
    public int OrderDifference { get; set; }
    public decimal OrderGrowthPercentage { get; set; }
}
