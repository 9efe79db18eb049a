/*
 * Data shapes for a caller-performance report. One report object carries the period and branch
 * filter, summary totals and three nested lists that break the same activity down per caller, per
 * day and per hour. No member computes anything: averages, percentages, rank and commission are
 * all stored values filled in by the code that builds the report. Nothing in these types keeps the
 * totals consistent with the contents of the lists.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Reports;

public class CallerPerformanceReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    /// <summary>
    /// Nullable, so a report may have no branch id. BranchName is a separate plain string, and
    /// nothing here keeps the two in step.
    /// </summary>
    public Guid? BranchId { get; set; }
    public string BranchName { get; set; }
    
    // Summary metrics
    public int TotalCallersActive { get; set; }
    public int TotalOrdersReferred { get; set; }
    public decimal TotalRevenueReferred { get; set; }
    /// <summary>
    /// A stored figure rather than one derived from TotalRevenueReferred and TotalOrdersReferred,
    /// so a zero order count needs no special handling in this type.
    /// </summary>
    public decimal AverageOrderValue { get; set; }
    public decimal TotalCommissionEarned { get; set; }
    
    // Walk-in metrics (orders without caller)
    public int WalkInOrders { get; set; }
    public decimal WalkInRevenue { get; set; }
    public decimal WalkInAverageOrderValue { get; set; }
    
    // Comparison to walk-in
    public decimal ReferredOrdersPercentage { get; set; }
    public decimal ReferredRevenuePercentage { get; set; }
    
    // Individual caller performance
    public List<CallerPerformanceDto> Callers { get; set; } = new();
    
    // Daily breakdown
    public List<DailyCallerMetricsDto> DailyMetrics { get; set; } = new();
    
    // Hourly breakdown
    public List<HourlyCallerMetricsDto> HourlyMetrics { get; set; } = new();
}

public class CallerPerformanceDto
{
    public Guid CallerId { get; set; }
    /// <summary>
    /// CallerId is non-nullable, so each row names a specific caller; an unset id arrives as
    /// Guid.Empty.
    /// </summary>
    public string CallerName { get; set; }
    
    // Order metrics
    public int TotalOrdersReferred { get; set; }
    public decimal TotalRevenue { get; set; }
    public decimal AverageOrderValue { get; set; }
    
    // Customer metrics
    public int TotalCustomersReferred { get; set; }
    public int NewCustomersReferred { get; set; }
    public int ReturningCustomersReferred { get; set; }
    
    // Efficiency metrics
    public double TotalHoursWorked { get; set; }
    /// <summary>
    /// Decimal, while TotalHoursWorked is a double, so any per-hour figure worked out from the
    /// hours needs a conversion between the two numeric types.
    /// </summary>
    public decimal RevenuePerHour { get; set; }
    public decimal OrdersPerHour { get; set; }
    
    // Commission
    public decimal CommissionEarned { get; set; }
    public decimal CommissionRate { get; set; }
    
    // Order type breakdown
    public int DineInOrders { get; set; }
    public int TakeOutOrders { get; set; }
    public int DeliveryOrders { get; set; }
    
    // Ranking
    public int Rank { get; set; }
    /// <summary>
    /// Rank and this share are plain settable values; nothing here ties them to the order of the
    /// Callers list or makes the shares add up to 100.
    /// </summary>
    public decimal PercentageOfTotalReferred { get; set; }
}

public class DailyCallerMetricsDto
{
    /// <summary>
    /// A DateTime, so a time part and Kind travel with it; nothing here trims it to midnight.
    /// </summary>
    public DateTime Date { get; set; }
    public int TotalOrdersReferred { get; set; }
    public decimal TotalRevenue { get; set; }
    public int ActiveCallers { get; set; }
    public decimal AverageOrderValue { get; set; }
}

public class HourlyCallerMetricsDto
{
    /// <summary>
    /// The row has no date field, so it identifies an hour only, not a particular day within the
    /// report period.
    /// </summary>
    public int Hour { get; set; }
    public int TotalOrdersReferred { get; set; }
    public decimal TotalRevenue { get; set; }
    public decimal AverageOrderValue { get; set; }
}
