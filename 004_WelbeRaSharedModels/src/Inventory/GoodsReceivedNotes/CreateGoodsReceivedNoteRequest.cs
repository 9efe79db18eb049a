using WelbeRa.Shared.Contracts.Enums.Inventory;

namespace WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

public class CreateGoodsReceivedNoteRequest
{
    public string? TenantId { get; set; }
    public Guid? PurchaseOrderId { get; set; }
    public Guid SupplierId { get; set; }
    public Guid WarehouseId { get; set; }
    /// <summary>
    /// DateTime.Today is read when the request is constructed, in the server's local time and with
    /// no time part.
    /// </summary>
    public DateTime ReceivedDate { get; set; } = DateTime.Today;
    public GrnType Type { get; set; } = GrnType.Standard;
    public string? DeliveryNote { get; set; }
    public string? VehicleNumber { get; set; }
    public string? ReceivedBy { get; set; }
    public string? Notes { get; set; }

    /// <summary>
    /// External reference number e.g. supplier's invoice number, PA reference etc.
    /// </summary>
    public string? ReferenceNumber { get; set; }

    /// <summary>
    /// The ID of the OCR job that extracted this invoice's data.
    /// Set by OCRProcessingService when building the draft — links GRN back to
    /// the original OCR job for status tracking (ReadyToConfirm → Confirmed).
    /// </summary>
    public Guid? InvoiceOcrJobId { get; set; }

    /// <summary>
    /// Optional payment details — if provided, a PaymentVoucher will be created
    /// atomically in the same transaction as the GRN.
    /// </summary>
    public decimal? PaymentAmount { get; set; }
    public InventoryPaymentMethod? PaymentMethod { get; set; }
    public string? PaymentReceiptNumber { get; set; }
    public string? PaymentReference { get; set; }

    public List<CreateGrnItemRequest> Items { get; set; } = [];
}

public class CreateGrnItemRequest
{
    public Guid ProductId { get; set; }
    public Guid? ProductVariantId { get; set; }
    public Guid UnitOfMeasureId { get; set; }
    public decimal OrderedQuantity { get; set; }
    /// <summary>
    /// Received and rejected quantities are separate fields; nothing here checks them against
    /// OrderedQuantity.
    /// </summary>
    public decimal ReceivedQuantity { get; set; }
    public decimal RejectedQuantity { get; set; }
    public decimal UnitPrice { get; set; }
    public string? Notes { get; set; }
    public string? RejectionReason { get; set; }

    /// <summary>
    /// Pre-assigned batch ID — set by the OCR stock create pre-assignment phase.
    /// If set, ConfirmAsync uses this batch rather than creating a new one.
    /// Null for manually entered or purchase-order-sourced items (auto-assigned on confirm).
    /// </summary>
    public Guid? BatchId { get; set; }
    public DateTime? ExpiryDate { get; set; }
    public string? BatchNumber { get; set; }

    /// <summary>
    /// Optional link back to a purchase order item.
    /// Carried from the OCR matched purchase order.
    /// </summary>
    public Guid? PurchaseOrderItemId { get; set; }
}
