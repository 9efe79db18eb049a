/*
 * Mirrors the create request, adding an Id that names the expense to change. EntryDate has no
 * default here, so if it is left unset it stays DateTime.MinValue, while PaidFromDrawer still
 * defaults to true.
 */
namespace WelbeRa.Shared.Models.Books.Expenses;

public class UpdateExpenseEntryRequest
{
    public Guid Id { get; set; }
    public DateTime EntryDate { get; set; }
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
