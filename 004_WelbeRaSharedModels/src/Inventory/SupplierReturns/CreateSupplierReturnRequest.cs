/*
 * Header and item lines for a new supplier return.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class CreateSupplierReturnRequest
{
    public Guid SupplierId { get; set; }
    public Guid WarehouseId { get; set; }
    public Guid? PurchaseOrderId { get; set; }
    public Guid? GoodsReceivedNoteId { get; set; }
    /// <summary>
    /// Defaults to UTC now when the object is built, so an omitted date becomes that moment.
    /// </summary>
    public DateTime ReturnDate { get; set; } = DateTime.UtcNow;
    public string? Notes { get; set; }
    public List<CreateSupplierReturnItemRequest> Items { get; set; } = new();
}
