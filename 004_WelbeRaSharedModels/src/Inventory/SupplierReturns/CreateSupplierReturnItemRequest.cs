/*
 * Same fields as the add-item request, used for lines sent inline when a return is created.
 * ReturnReason is an integer code.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class CreateSupplierReturnItemRequest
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
