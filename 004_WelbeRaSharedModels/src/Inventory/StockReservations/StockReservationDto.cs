using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Stock reservation DTO
/// </summary>
public class StockReservationDto : AuditableDto
{
    #region Identification

    /// <summary>
    /// Reservation number (auto-generated)
    /// </summary>
    public string ReservationNumber { get; set; } = null!;

    #endregion

    #region Product/Variant Information

    /// <summary>
    /// Product ID (for non-variant tracked products)
    /// </summary>
    public Guid? ProductId { get; set; }

    /// <summary>
    /// Product name
    /// </summary>
    public string? ProductName { get; set; }

    /// <summary>
    /// Product code
    /// </summary>
    public string? ProductCode { get; set; }

    /// <summary>
    /// Product variant ID (for variant tracked products)
    /// </summary>
    public Guid? ProductVariantId { get; set; }

    /// <summary>
    /// Variant name
    /// </summary>
    public string? VariantName { get; set; }

    /// <summary>
    /// Variant code
    /// </summary>
    public string? VariantCode { get; set; }

    /// <summary>
    /// Is product variant tracked
    /// </summary>
    public bool IsVariantTracked { get; set; }

    #endregion

    #region Warehouse & Location

    /// <summary>
    /// Warehouse ID
    /// </summary>
    public Guid WarehouseId { get; set; }

    /// <summary>
    /// Warehouse name
    /// </summary>
    public string? WarehouseName { get; set; }

    /// <summary>
    /// Warehouse code
    /// </summary>
    public string? WarehouseCode { get; set; }

    /// <summary>
    /// Bin location ID (optional)
    /// </summary>
    public Guid? BinId { get; set; }

    /// <summary>
    /// Bin code/name
    /// </summary>
    public string? BinCode { get; set; }

    /// <summary>
    /// Batch ID (optional)
    /// </summary>
    public Guid? BatchId { get; set; }

    /// <summary>
    /// Batch/serial number
    /// </summary>
    public string? BatchNumber { get; set; }

    #endregion

    #region Quantity

    /// <summary>
    /// Reserved quantity
    /// </summary>
    public decimal ReservedQuantity { get; set; }

    /// <summary>
    /// Consumed quantity
    /// </summary>
    public decimal ConsumedQuantity { get; set; }

    /// <summary>
    /// Remaining quantity
    /// </summary>
    public decimal RemainingQuantity { get; set; }

    #endregion

    #region Reservation Type & Status

    /// <summary>
    /// Reservation type
    /// </summary>
    public int ReservationType { get; set; }

    /// <summary>
    /// Reservation type display name
    /// </summary>
    public string? ReservationTypeDisplay { get; set; }

    /// <summary>
    /// Reservation status
    /// </summary>
    public int Status { get; set; }

    /// <summary>
    /// Reservation status display name
    /// </summary>
    public string? StatusDisplay { get; set; }

    #endregion

    #region Reference Information

    /// <summary>
    /// Reason for reservation
    /// </summary>
    public string? Reason { get; set; }

    /// <summary>
    /// Additional notes
    /// </summary>
    public string? Notes { get; set; }

    /// <summary>
    /// Related order ID
    /// </summary>
    public Guid? RelatedOrderId { get; set; }

    /// <summary>
    /// Related order number
    /// </summary>
    public string? RelatedOrderNumber { get; set; }

    /// <summary>
    /// Related order type (e.g., "SalesOrder", "WorkOrder")
    /// </summary>
    public string? RelatedOrderType { get; set; }

    #endregion

    #region Time-Based Reservation

    /// <summary>
    /// Reserved by (user ID)
    /// </summary>
    public Guid ReservedBy { get; set; }

    /// <summary>
    /// Reserved by (user name)
    /// </summary>
    public string? ReservedByName { get; set; }

    /// <summary>
    /// Reserved at timestamp
    /// </summary>
    public DateTime ReservedAt { get; set; }

    /// <summary>
    /// Expiration date/time
    /// </summary>
    public DateTime? ExpiresAt { get; set; }

    #endregion

    #region Release/Consume Information

    /// <summary>
    /// Release date/time
    /// </summary>
    public DateTime? ReleasedAt { get; set; }

    /// <summary>
    /// Released by (user ID)
    /// </summary>
    public Guid? ReleasedBy { get; set; }

    /// <summary>
    /// Released by (user name)
    /// </summary>
    public string? ReleasedByName { get; set; }

    /// <summary>
    /// Release reason
    /// </summary>
    public string? ReleaseReason { get; set; }

    /// <summary>
    /// Consumed date/time
    /// </summary>
    public DateTime? ConsumedAt { get; set; }

    /// <summary>
    /// Consumed by (user ID)
    /// </summary>
    public Guid? ConsumedBy { get; set; }

    /// <summary>
    /// Consumed by (user name)
    /// </summary>
    public string? ConsumedByName { get; set; }

    #endregion

    #region Priority

    /// <summary>
    /// Priority (higher = more important)
    /// </summary>
    public int Priority { get; set; }

    #endregion

    #region Computed Properties

    /// <summary>
    /// Is expired based on current time
    /// </summary>
    public bool IsExpired => ExpiresAt.HasValue && ExpiresAt.Value < DateTime.UtcNow && Status == 1;

    /// <summary>
    /// Is expiring soon (within 24 hours)
    /// </summary>
    public bool IsExpiringsSoon => ExpiresAt.HasValue && ExpiresAt.Value < DateTime.UtcNow.AddHours(24) && Status == 1;

    /// <summary>
    /// Usage percentage (consumed / reserved * 100)
    /// </summary>
    public decimal UsagePercentage => ReservedQuantity > 0 ? Math.Round((ConsumedQuantity / ReservedQuantity) * 100, 1) : 0;

    #endregion
}
