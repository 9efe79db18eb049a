/*
 * Lists menu items recorded as Item86dDto rows for a branch over a date range, with their count
 * and estimated lost sales.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class OutOfStockReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public int TotalItems86d { get; set; }
    public decimal EstimatedLostSales { get; set; }
    public List<Item86dDto> Items { get; set; } = new();
}

public class Item86dDto
{
    public Guid MenuItemId { get; set; }
    public string MenuItemName { get; set; } = string.Empty;
    public DateTime MarkedAt { get; set; }
    /// <summary>
    /// This is nullable, so a row can have no RestoredAt. The duration is stored separately, not
    /// computed from the two times.
    /// </summary>
    public DateTime? RestoredAt { get; set; }
    public decimal OutOfStockDurationMinutes { get; set; }
    public int EstimatedMissedOrders { get; set; }
    public decimal EstimatedLostRevenue { get; set; }
}
