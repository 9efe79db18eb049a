/*
 * Reports kitchen ticket timing for a branch over a date range, with overall counts, the on-time
 * share, one row per station and one row per hour. The averages here are decimals rather than the
 * double minute values the delivery report uses, and no member names the time unit.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class KitchenPerformanceReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public int TotalTickets { get; set; }
    public decimal AverageTicketTime { get; set; }
    public int TicketsOnTime { get; set; }
    public int TicketsDelayed { get; set; }
    public decimal OnTimePercentage { get; set; }
    public List<StationPerformanceDto> StationPerformance { get; set; } = new();
    public List<HourlyKitchenDto> HourlyPerformance { get; set; } = new();
}

public class StationPerformanceDto
{
    public Guid StationId { get; set; }
    public string StationName { get; set; } = string.Empty;
    public int TicketsProcessed { get; set; }
    public decimal AverageTime { get; set; }
    /// <summary>
    /// BumpedOnTime counts tickets. OnTimePercentage beside it is stored, not computed.
    /// </summary>
    public int BumpedOnTime { get; set; }
    public decimal OnTimePercentage { get; set; }
}

public class HourlyKitchenDto
{
    public int Hour { get; set; }
    public int TicketCount { get; set; }
    public decimal AverageTime { get; set; }
    public int DelayedCount { get; set; }
}
