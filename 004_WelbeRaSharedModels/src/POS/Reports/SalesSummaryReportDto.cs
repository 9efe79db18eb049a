/*
 * Summarises a branch's sales over a date range with totals, a per-day list and an
 * OrderTypeBreakdownDto that starts as a new instance, so OrderTypes is not null on a fresh
 * object.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class SalesSummaryReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;
    public decimal TotalGrossSales { get; set; }
    public decimal TotalDiscounts { get; set; }
    public decimal TotalTaxes { get; set; }
    public decimal TotalNetSales { get; set; }
    public int TotalOrders { get; set; }
    public decimal AverageOrderValue { get; set; }
    public decimal TotalTips { get; set; }
    public List<DailySalesItemDto> DailyBreakdown { get; set; } = new();
    public OrderTypeBreakdownDto OrderTypes { get; set; } = new();
}

public class OrderTypeBreakdownDto
{
    public int DineInOrders { get; set; }
    public decimal DineInSales { get; set; }
    public int TakeOutOrders { get; set; }
    public decimal TakeOutSales { get; set; }
    public int DeliveryOrders { get; set; }
    public decimal DeliverySales { get; set; }
    public int SubscriptionOrders { get; set; }
    public decimal SubscriptionSales { get; set; }
    /// <summary>
    /// Catering is a fifth order type here, which the end-of-day report's per-type fields do not
    /// have.
    /// </summary>
    public int CateringOrders { get; set; }
    public decimal CateringSales { get; set; }
}
