/*
 * Full view of one branch business day: who opened and closed it and when, sales totals, order and
 * guest counts, expected versus counted cash, and a payment-method split. All values are stored
 * except the two averages at the end, which divide net sales and are recomputed on each read.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.BusinessDays;

public class BusinessDayDto
{
    public Guid Id { get; set; }
    public string DayNumber { get; set; } = default!;
    public Guid BranchId { get; set; }
    public string? BranchName { get; set; }

    // Business Calendar
    public DateOnly BusinessDate { get; set; }
    public BusinessDayStatus Status { get; set; }
    public DateTime OpenedAt { get; set; }
    public Guid OpenedBy { get; set; }
    public string? OpenedByName { get; set; }
    public DateTime? ClosedAt { get; set; }
    public Guid? ClosedBy { get; set; }
    public string? ClosedByName { get; set; }

    // Sales Summary
    public decimal TotalGrossSales { get; set; }
    public decimal TotalNetSales { get; set; }
    public decimal TotalDiscounts { get; set; }
    public decimal TotalVoids { get; set; }
    public decimal TotalRefunds { get; set; }
    public decimal TotalTax { get; set; }
    public decimal TotalTips { get; set; }
    public decimal TotalDeliveryCharges { get; set; }
    public decimal TotalServiceCharges { get; set; }

    // Order Metrics
    public int OrderCount { get; set; }
    public int GuestCount { get; set; }

    // Cash Drawer Summary
    public decimal ExpectedCash { get; set; }
    public decimal ActualCash { get; set; }
    /// <summary>
    /// Stored as sent; it is not derived here from ExpectedCash and ActualCash.
    /// </summary>
    public decimal CashVariance { get; set; }

    // Payment Breakdown
    public decimal TotalCashSales { get; set; }
    public decimal TotalCardSales { get; set; }
    public decimal TotalOtherSales { get; set; }

    // Notes & Audit
    public string? OpeningNotes { get; set; }
    public string? ClosingNotes { get; set; }
    public string? ManagerNotes { get; set; }
    public bool IsAutoClosed { get; set; }

    // Calculated
    public decimal AverageTicket => OrderCount > 0 ? TotalNetSales / OrderCount : 0;
    /// <summary>
    /// Net sales of 1000 over 40 guests gives 25; with no guests it returns 0 instead of dividing a
    /// decimal by zero, which would throw.
    /// </summary>
    public decimal AveragePerGuest => GuestCount > 0 ? TotalNetSales / GuestCount : 0;
}
