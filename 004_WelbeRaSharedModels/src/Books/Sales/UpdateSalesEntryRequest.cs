/*
 * Has the same fields as the create request plus the Id of the entry to change; EntryDate has no
 * default, so an unset value stays DateTime.MinValue.
 */
namespace WelbeRa.Shared.Models.Books.Sales;

public class UpdateSalesEntryRequest
{
    public Guid Id { get; set; }
    public DateTime EntryDate { get; set; }
    public decimal Amount { get; set; }
    public decimal WamdAmount { get; set; }
    public decimal KeetaAmount { get; set; }
    public decimal ActualCashOnHand { get; set; }
    public Guid BranchId { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
}
