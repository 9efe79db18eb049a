/*
 * Input for adding one line to an existing supplier return. Product and variant are both optional,
 * so either one may identify the returned item.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class AddSupplierReturnItemRequest
{
    public Guid? ProductId { get; set; }
    public Guid? ProductVariantId { get; set; }
    public Guid? GoodsReceivedNoteItemId { get; set; }
    public Guid? BatchId { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public int ReturnReason { get; set; }
    public string? ReasonNotes { get; set; }
}
