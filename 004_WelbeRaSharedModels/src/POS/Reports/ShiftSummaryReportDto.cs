/*
 * Summarises one employee's shift at a branch: clock times, hours and breaks, orders, sales and
 * tips, cash from start to end, and payment rows that reuse PaymentBreakdownDto.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class ShiftSummaryReportDto
{
    public Guid ShiftId { get; set; }
    public string ShiftNumber { get; set; } = string.Empty;
    public Guid EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    public Guid BranchId { get; set; }
    public DateTime ClockIn { get; set; }
    /// <summary>
    /// This is nullable, so a shift can have no ClockOut, while HoursWorked is still a non-null
    /// stored decimal.
    /// </summary>
    public DateTime? ClockOut { get; set; }
    public decimal HoursWorked { get; set; }
    public decimal BreakDuration { get; set; }
    public int OrdersCompleted { get; set; }
    public decimal TotalSales { get; set; }
    public decimal Tips { get; set; }
    public decimal StartingCash { get; set; }
    public decimal EndingCash { get; set; }
    public decimal CashVariance { get; set; }
    public List<PaymentBreakdownDto> PaymentBreakdown { get; set; } = new();
}
