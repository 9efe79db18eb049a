/*
 * Captures a branch's live sales at a Timestamp: sales and order counts for recent windows,
 * projected hourly and daily figures, and the latest orders.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class RealTimeSalesDto
{
    public DateTime Timestamp { get; set; }
    public Guid BranchId { get; set; }
    public decimal SalesThisHour { get; set; }
    public decimal SalesLast15Min { get; set; }
    public int OrdersThisHour { get; set; }
    /// <summary>
    /// Both projections are stored values, and this type does not compute them.
    /// </summary>
    public decimal ProjectedHourlySales { get; set; }
    public decimal ProjectedDailySales { get; set; }
    public List<RecentOrderDto> RecentOrders { get; set; } = new();
}

public class RecentOrderDto
{
    public Guid OrderId { get; set; }
    public string OrderNumber { get; set; } = string.Empty;
    public decimal Total { get; set; }
    public DateTime CompletedAt { get; set; }
    public string ServerName { get; set; } = string.Empty;
}
