/*
 * Holds one day's sales per hour for a branch, plus the peak hour and its sales.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class HourlySalesReportDto
{
    public DateTime Date { get; set; }
    public Guid BranchId { get; set; }
    public List<HourlySalesItemDto> Hours { get; set; } = new();
    /// <summary>
    /// PeakHour is a plain int with no range check.
    /// </summary>
    public int PeakHour { get; set; }
    public decimal PeakHourSales { get; set; }
}

public class HourlySalesItemDto
{
    public int Hour { get; set; }
    public decimal Sales { get; set; }
    public int OrderCount { get; set; }
    public int GuestCount { get; set; }
}
