/*
 * Holds one branch's sales for a single Date: order counts by outcome, a breakdown from gross
 * sales to revenue, payment-method shares, averages and hourly rows. Each value is only stored.
 * None is derived from another, so the producer must set NetSales, TotalRevenue and the averages
 * consistently.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class DailySalesReportDto
{
    public DateTime Date { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;

    // Order Summary
    public int TotalOrders { get; set; }
    public int CompletedOrders { get; set; }
    public int CancelledOrders { get; set; }
    public int VoidedOrders { get; set; }

    // Sales Breakdown
    public decimal GrossSales { get; set; }
    public decimal Discounts { get; set; }
    public decimal NetSales { get; set; }
    public decimal TaxCollected { get; set; }
    public decimal Tips { get; set; }
    public decimal ServiceCharges { get; set; }
    public decimal TotalRevenue { get; set; }

    // Payment Methods
    public List<PaymentBreakdownDto> PaymentBreakdown { get; set; } = new();

    // Averages
    public decimal AverageOrderValue { get; set; }
    public decimal AverageItemsPerOrder { get; set; }

    // Time-based data
    public List<HourlySalesDto> HourlySales { get; set; } = new();
}

public class PaymentBreakdownDto
{
    public string PaymentMethod { get; set; } = string.Empty;
    public int TransactionCount { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Percentage is a plain decimal, and whether it holds 0–1 or 0–100 is decided by the code that
    /// fills it.
    /// </summary>
    public decimal Percentage { get; set; }
}
