/*
 * Holds one business day's close-out as plain settable properties with no logic; each nested
 * object and list is created empty in its initializer, so a day with no shifts, payments or
 * warnings reads as empty collections rather than null.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// End-of-day close-out of one business day. BusinessDayClosedAt is null while the day is open.
/// </summary>
public class ZReportDto
{
    public string BranchName { get; set; } = string.Empty;
    /// <summary>
    /// BusinessDate is a date with no time part, kept apart from the nullable open and close
    /// timestamps below.
    /// </summary>
    public DateOnly BusinessDate { get; set; }
    public int ReportNumber { get; set; }
    public DateTime? BusinessDayOpenedAt { get; set; }
    public DateTime? BusinessDayClosedAt { get; set; }
    public int TotalOrders { get; set; }
    public decimal GrossSales { get; set; }
    public decimal TotalDiscounts { get; set; }
    public decimal NetSales { get; set; }
    public decimal TaxCollected { get; set; }
    public decimal ServiceCharges { get; set; }
    public decimal TotalTips { get; set; }
    public decimal AverageOrderValue { get; set; }
    public OrderTypeBreakdownDto OrderTypes { get; set; } = new();
    public List<PaymentMethodSummaryDto> PaymentMethods { get; set; } = new();
    public decimal TotalPaymentsReceived { get; set; }
    public CashDrawerReconciliationReportDto CashReconciliation { get; set; } = new();
    public int TotalShifts { get; set; }
    public List<ZReportShiftDto> Shifts { get; set; } = new();
    public ZReportAdjustmentsDto Adjustments { get; set; } = new();
    public List<string> Warnings { get; set; } = new();
    public decimal GrandTotal { get; set; }
}
