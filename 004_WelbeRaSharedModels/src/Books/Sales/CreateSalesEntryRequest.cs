/*
 * Records a sales entry for a branch with its Wamd and Keeta amounts and the cash counted on hand;
 * the date defaults to today.
 */
namespace WelbeRa.Shared.Models.Books.Sales;

public class CreateSalesEntryRequest
{
    public DateTime EntryDate { get; set; } = DateTime.Today;
    public decimal Amount { get; set; }
    public decimal WamdAmount { get; set; }
    public decimal KeetaAmount { get; set; }
    public decimal ActualCashOnHand { get; set; }
    public Guid BranchId { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
}
