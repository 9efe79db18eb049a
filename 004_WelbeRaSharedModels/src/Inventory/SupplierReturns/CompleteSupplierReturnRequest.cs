/*
 * Closes the supplier return with this Id, optionally recording the credit note number, amount and
 * date.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class CompleteSupplierReturnRequest
{
    public Guid Id { get; set; }
    public string? CreditNoteNumber { get; set; }
    public decimal? CreditAmount { get; set; }
    public DateTime? CreditNoteDate { get; set; }
}
