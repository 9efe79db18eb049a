using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Stock reservation filter request
/// </summary>
public class StockReservationFilterRequest : PaginationRequest
{
    #region Search

    /// <summary>
    /// Search term (searches in reservation number, product name, order number)
    /// </summary>
    public string? SearchTerm { get; set; }

    #endregion

    #region Filter Criteria

    /// <summary>
    /// Warehouse ID
    /// </summary>
    public Guid? WarehouseId { get; set; }

    /// <summary>
    /// Product ID (for non-variant tracked products)
    /// </summary>
    public Guid? ProductId { get; set; }

    /// <summary>
    /// Product variant ID (for variant tracked products)
    /// </summary>
    public Guid? ProductVariantId { get; set; }

    /// <summary>
    /// Reservation type (SalesOrder, WorkOrder, etc.)
    /// </summary>
    public int? ReservationType { get; set; }

    /// <summary>
    /// Status filter
    /// </summary>
    public int? Status { get; set; }

    /// <summary>
    /// Related order ID
    /// </summary>
    public Guid? RelatedOrderId { get; set; }

    /// <summary>
    /// Include expired reservations
    /// </summary>
    public bool? IncludeExpired { get; set; } = false;

    /// <summary>
    /// Only show expiring soon (within 24 hours)
    /// </summary>
    public bool? OnlyExpiringsSoon { get; set; } = false;

    /// <summary>
    /// Expires from date
    /// </summary>
    public DateTime? ExpiresFrom { get; set; }

    /// <summary>
    /// Expires to date
    /// </summary>
    public DateTime? ExpiresTo { get; set; }

    /// <summary>
    /// Reserved from date
    /// </summary>
    public DateTime? ReservedFrom { get; set; }

    /// <summary>
    /// Reserved to date
    /// </summary>
    public DateTime? ReservedTo { get; set; }

    #endregion
}
