/*
 * Read model of a supplier return. It holds the header with supplier, warehouse and optional
 * purchase order and goods received note, each pairing an Id with display names or numbers. It
 * also carries status, step timestamps, approval and rejection details, shipping and credit note
 * data, totals and the item lines.
 */
namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

public class SupplierReturnDto
{
    public Guid Id { get; set; }
    public string RmaNumber { get; set; } = null!;

    public Guid SupplierId { get; set; }
    public string? SupplierName { get; set; }
    public string? SupplierCode { get; set; }

    public Guid WarehouseId { get; set; }
    public string? WarehouseName { get; set; }
    public string? WarehouseCode { get; set; }

    public Guid? PurchaseOrderId { get; set; }
    public string? PurchaseOrderNumber { get; set; }

    public Guid? GoodsReceivedNoteId { get; set; }
    public string? GoodsReceivedNoteNumber { get; set; }

    /// <summary>
    /// Status is an integer code, and StatusDisplay carries its text.
    /// </summary>
    public int Status { get; set; }
    public string? StatusDisplay { get; set; }

    public DateTime ReturnDate { get; set; }
    public DateTime? SubmittedAt { get; set; }
    public DateTime? ApprovedAt { get; set; }
    public DateTime? RejectedAt { get; set; }
    public DateTime? ShippedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public DateTime? CancelledAt { get; set; }

    public Guid? ApprovedBy { get; set; }
    public string? ApprovedByName { get; set; }

    public Guid? RejectedBy { get; set; }
    public string? RejectedByName { get; set; }
    public string? RejectionReason { get; set; }

    public string? TrackingNumber { get; set; }
    public string? CarrierName { get; set; }

    public string? CreditNoteNumber { get; set; }
    public decimal? CreditAmount { get; set; }
    public DateTime? CreditNoteDate { get; set; }

    /// <summary>
    /// Both totals are stored values and are not computed from Items here, so they only match the
    /// list if whoever fills this DTO keeps them in step.
    /// </summary>
    public decimal TotalReturnValue { get; set; }
    public int TotalItems { get; set; }

    public string? Notes { get; set; }

    /// <summary>
    /// Declares its own audit fields rather than inheriting AuditableDto, as the conversion and
    /// category DTOs do.
    /// </summary>
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
    public DateTime LastModifiedOn { get; set; }
    public Guid LastModifiedBy { get; set; }

    public List<SupplierReturnItemDto> Items { get; set; } = [];
}
