/*
 * Gives labor hours and cost against sales for a branch over a date range, with overall ratios and
 * one DailyLaborDto per day.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class LaborCostReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public decimal TotalSales { get; set; }
    public decimal TotalLaborHours { get; set; }
    public decimal TotalLaborCost { get; set; }
    /// <summary>
    /// The ratios are stored values, and nothing here divides cost by sales, so a zero-sales period
    /// must be handled where they are filled.
    /// </summary>
    public decimal LaborCostPercentage { get; set; }
    public decimal SalesPerLaborHour { get; set; }
    public List<DailyLaborDto> DailyLabor { get; set; } = new();
}

public class DailyLaborDto
{
    public DateTime Date { get; set; }
    public decimal LaborHours { get; set; }
    public decimal LaborCost { get; set; }
    public decimal Sales { get; set; }
    public decimal LaborPercentage { get; set; }
}
