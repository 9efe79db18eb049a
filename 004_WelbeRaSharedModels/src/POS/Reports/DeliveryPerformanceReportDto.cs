/*
 * Describes delivery performance over a date range with an optional branch: outcome counts,
 * revenue, timing averages, and per-driver and per-zone rows. BranchId and BranchName are
 * nullable, unlike the other report DTOs here, so a report can carry no branch. Time averages use
 * double while money and percentages use decimal, so mixing them needs an explicit cast.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class DeliveryPerformanceReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid? BranchId { get; set; }
    public string? BranchName { get; set; }

    // Delivery Metrics
    public int TotalDeliveries { get; set; }
    public int CompletedDeliveries { get; set; }
    public int FailedDeliveries { get; set; }
    public int CancelledDeliveries { get; set; }
    /// <summary>
    /// Counts and rates are independent setters, and nothing ties DeliverySuccessRate to
    /// CompletedDeliveries over TotalDeliveries.
    /// </summary>
    public decimal DeliverySuccessRate { get; set; }

    // Revenue
    public decimal TotalDeliveryRevenue { get; set; }
    public decimal TotalDeliveryFees { get; set; }
    public decimal TotalDriverTips { get; set; }

    // Time Metrics
    public double AverageDeliveryTimeMinutes { get; set; }
    public double AverageDispatchTimeMinutes { get; set; }
    public decimal OnTimeDeliveryPercentage { get; set; }

    // Performance
    public int LateDeliveries { get; set; }
    public List<DriverPerformanceDto> DriverPerformance { get; set; } = new();
    public List<DeliveryZoneMetricsDto> ZoneMetrics { get; set; } = new();
}

public class DriverPerformanceDto
{
    public Guid DriverId { get; set; }
    public string DriverName { get; set; } = string.Empty;
    public int TotalDeliveries { get; set; }
    public int CompletedOnTime { get; set; }
    public int LateDeliveries { get; set; }
    /// <summary>
    /// This is a decimal percentage beside a double average time, so converting between the two
    /// needs a cast.
    /// </summary>
    public decimal OnTimePercentage { get; set; }
    public double AverageDeliveryTimeMinutes { get; set; }
    public decimal TotalTipsEarned { get; set; }
}

public class DeliveryZoneMetricsDto
{
    public Guid ZoneId { get; set; }
    public string ZoneName { get; set; } = string.Empty;
    public int TotalDeliveries { get; set; }
    public decimal TotalRevenue { get; set; }
    public double AverageDeliveryTimeMinutes { get; set; }
    public decimal OnTimePercentage { get; set; }
}
