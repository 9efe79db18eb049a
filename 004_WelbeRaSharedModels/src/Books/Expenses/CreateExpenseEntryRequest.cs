/*
 * Carries the fields a client sends to record one expense; the entry date defaults to today and
 * PaidFromDrawer defaults to true unless the caller sets them.
 */
namespace WelbeRa.Shared.Models.Books.Expenses;

public class CreateExpenseEntryRequest
{
    public DateTime EntryDate { get; set; } = DateTime.Today;
    public Guid CategoryId { get; set; }
    public decimal Amount { get; set; }
    public string? VendorName { get; set; }
    public Guid BranchId { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
    public Guid? PaidToUserId { get; set; }
    public decimal? Hours { get; set; }
    public bool PaidFromDrawer { get; set; } = true;
}
