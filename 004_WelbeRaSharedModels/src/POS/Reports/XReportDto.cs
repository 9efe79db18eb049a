namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// Mid-shift or end-of-shift summary of one shift. ShiftEndedAt is null while the shift is open,
/// and CashDrawer is null when no drawer was used.
/// </summary>
public class XReportDto
{
    public string BranchName { get; set; } = string.Empty;
    public string ShiftNumber { get; set; } = string.Empty;
    public string EmployeeName { get; set; } = string.Empty;
    public DateTime ShiftStartedAt { get; set; }
    public DateTime? ShiftEndedAt { get; set; }
    public int TotalOrders { get; set; }
    public decimal GrossSales { get; set; }
    public decimal Discounts { get; set; }
    public decimal NetSales { get; set; }
    public decimal TaxCollected { get; set; }
    public decimal Tips { get; set; }
    public decimal AverageOrderValue { get; set; }
    public OrderTypeBreakdownDto OrderTypes { get; set; } = new();
    public List<PaymentMethodSummaryDto> PaymentBreakdown { get; set; } = new();
    public XReportAdjustmentsDto Adjustments { get; set; } = new();
    public XReportCashDrawerDto? CashDrawer { get; set; }
}
