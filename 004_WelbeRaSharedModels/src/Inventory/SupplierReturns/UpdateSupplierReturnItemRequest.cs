/*
 * Edits an existing return line by Id. Product, variant and batch can't be changed through this
 * request.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class UpdateSupplierReturnItemRequest
{
    public Guid Id { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public int ReturnReason { get; set; }
    public string? ReasonNotes { get; set; }
}
