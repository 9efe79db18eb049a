/*
 * Reports per-table performance for a branch over a date range. Average turnover time, covers and
 * check per cover are stored as totals beside the rows.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class TableTurnoverReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public List<TablePerformanceDto> Tables { get; set; } = new();
    public decimal AverageTurnoverTime { get; set; }
    public int TotalCovers { get; set; }
    public decimal AverageCheckPerCover { get; set; }
}
