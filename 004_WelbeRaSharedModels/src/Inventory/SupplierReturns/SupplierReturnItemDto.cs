/*
 * One line of a supplier return, tied to its parent by SupplierReturnId. It has optional product
 * or variant, received-note line and batch references, each with display names.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class SupplierReturnItemDto
{
    public Guid Id { get; set; }
    public Guid SupplierReturnId { get; set; }

    public Guid? ProductId { get; set; }
    public Guid? ProductVariantId { get; set; }
    public bool IsVariantTracked { get; set; }
    public string? ProductName { get; set; }
    public string? ProductCode { get; set; }
    public string? VariantName { get; set; }
    public string? VariantCode { get; set; }

    public Guid? GoodsReceivedNoteItemId { get; set; }

    public Guid? BatchId { get; set; }
    public string? BatchNumber { get; set; }

    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    /// <summary>
    /// Stored as given, not derived here: for example, 3 units at 2.50 only shows 7.50 if the
    /// producer set it so.
    /// </summary>
    public decimal LineTotal { get; set; }

    public int ReturnReason { get; set; }
    public string? ReturnReasonDisplay { get; set; }
    public string? ReasonNotes { get; set; }
}
