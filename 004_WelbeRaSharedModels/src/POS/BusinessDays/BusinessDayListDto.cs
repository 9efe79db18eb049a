/*
 * Compact row for listing business days, carrying net sales, order count and cash variance as
 * stored totals, with no computed members.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.BusinessDays;

public class BusinessDayListDto
{
    public Guid Id { get; set; }
    public string DayNumber { get; set; } = default!;
    public DateOnly BusinessDate { get; set; }
    public BusinessDayStatus Status { get; set; }
    public DateTime OpenedAt { get; set; }
    public DateTime? ClosedAt { get; set; }
    public decimal TotalNetSales { get; set; }
    public int OrderCount { get; set; }
    public decimal CashVariance { get; set; }
    public bool IsAutoClosed { get; set; }
}
