/*
 * Returns a sales entry with audit fields and cash reconciliation figures: expenses for the day,
 * expected and actual cash on hand, and their difference. ActualCashOnHand and CashDifference are
 * nullable, so a count may be absent.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Books.Sales;

public class SalesEntryDto : AuditableDto
{
    public DateTime EntryDate { get; set; }
    public decimal Amount { get; set; }
    public decimal WamdAmount { get; set; }
    public decimal KeetaAmount { get; set; }
    public decimal CashAmount { get; set; }
    public Guid? BranchId { get; set; }
    public string? BranchName { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
    public decimal DayExpenses { get; set; }
    public decimal ExpectedCashOnHand { get; set; }
    public decimal? ActualCashOnHand { get; set; }
    public decimal? CashDifference { get; set; }
}
