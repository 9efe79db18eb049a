/*
 * Tracks a branch's sales across a date range: period totals, a daily average, one row per day,
 * and an optional comparison that may be null.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class SalesTrendReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;

    // Period Summary
    public decimal TotalSales { get; set; }
    public int TotalOrders { get; set; }
    public decimal AverageDaily { get; set; }

    // Daily Breakdown
    public List<DailySalesSummaryDto> DailySales { get; set; } = new();

    // Comparison
    public SalesComparisonDto? Comparison { get; set; }
}

public class DailySalesSummaryDto
{
    public DateTime Date { get; set; }
    /// <summary>
    /// DayOfWeek is a string, not the DayOfWeek enum, so its format is whatever the producer
    /// writes.
    /// </summary>
    public string DayOfWeek { get; set; } = string.Empty;
    public int OrderCount { get; set; }
    public decimal NetSales { get; set; }
    public decimal GrowthFromPrevDay { get; set; }
}
