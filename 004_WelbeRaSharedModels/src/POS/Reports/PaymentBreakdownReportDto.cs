/*
 * Holds collected amounts by payment method, plus a cash count by denomination whose totals are
 * computed rather than stored.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class PaymentBreakdownReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public List<PaymentMethodSummaryDto> PaymentMethods { get; set; } = new();
    public decimal TotalCollected { get; set; }
}

public class DailyDenominationsDto
{
    public DateTime Date { get; set; }
    /// <summary>
    /// This is recomputed on each read by summing the lines' own computed totals, and an empty
    /// Lines gives 0.
    /// </summary>
    public decimal Total => Lines.Sum(l => l.Total);
    public List<DenominationLineDto> Lines { get; set; } = new();
}

public class DenominationLineDto
{
    public string Label { get; set; } = string.Empty;
    public decimal Value { get; set; }
    public int Count { get; set; }
    /// <summary>
    /// Face value times count: Value 20 with Count 3 gives 60, and a negative Count gives a
    /// negative total.
    /// </summary>
    public decimal Total => Value * Count;
}
