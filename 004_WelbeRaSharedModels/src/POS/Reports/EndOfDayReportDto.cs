/*
 * Summarises one branch's day at close: sales totals, order counts split across four order types,
 * void and discount tallies, a payment breakdown, and opening, closing and variance cash. Every
 * member is a settable value with no computation, so the totals are not checked against the
 * per-type figures. A fresh instance has an empty branch name and an empty PaymentBreakdown list.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class EndOfDayReportDto
{
    public DateTime Date { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;

    // Sales
    public decimal TotalGrossSales { get; set; }
    public decimal TotalDiscounts { get; set; }
    public decimal TotalTaxes { get; set; }
    public decimal TotalNetSales { get; set; }

    // Orders
    public int TotalOrders { get; set; }
    public decimal AverageOrderValue { get; set; }
    public decimal TotalTips { get; set; }

    // By Order Type
    public int DineInOrders { get; set; }
    public decimal DineInSales { get; set; }
    public int TakeOutOrders { get; set; }
    public decimal TakeOutSales { get; set; }
    public int DeliveryOrders { get; set; }
    public decimal DeliverySales { get; set; }
    public int SubscriptionOrders { get; set; }
    public decimal SubscriptionSales { get; set; }

    // Voids and Discounts
    public int VoidCount { get; set; }
    public decimal VoidAmount { get; set; }
    public int DiscountCount { get; set; }
    public decimal DiscountAmount { get; set; }

    // Cash
    public List<PaymentMethodSummaryDto> PaymentBreakdown { get; set; } = new();
    public decimal OpeningCash { get; set; }
    public decimal ClosingCash { get; set; }
    /// <summary>
    /// This value is stored here, not derived from OpeningCash and ClosingCash.
    /// </summary>
    public decimal CashVariance { get; set; }
}
