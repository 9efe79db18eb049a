using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Request to create a stock reservation
/// </summary>
public class CreateStockReservationRequest
{
    #region Product/Variant

    /// <summary>
    /// Product ID (for non-variant tracked products)
    /// </summary>
    public Guid? ProductId { get; set; }

    /// <summary>
    /// Product variant ID (for variant tracked products)
    /// </summary>
    public Guid? ProductVariantId { get; set; }

    #endregion

    #region Location

    /// <summary>
    /// Warehouse ID
    /// </summary>
    [Required]
    public Guid WarehouseId { get; set; }

    /// <summary>
    /// Bin location ID (optional)
    /// </summary>
    public Guid? BinId { get; set; }

    /// <summary>
    /// Batch ID (optional)
    /// </summary>
    public Guid? BatchId { get; set; }

    #endregion

    #region Quantity

    /// <summary>
    /// Quantity to reserve
    /// </summary>
    [Required]
    [Range(0.001, double.MaxValue, ErrorMessage = "Reserved quantity must be greater than 0")]
    public decimal ReservedQuantity { get; set; }

    #endregion

    #region Reservation Type & Details

    /// <summary>
    /// Reservation type
    /// </summary>
    [Required]
    public int ReservationType { get; set; }

    /// <summary>
    /// Reason for reservation
    /// </summary>
    [MaxLength(500)]
    public string? Reason { get; set; }

    /// <summary>
    /// Additional notes
    /// </summary>
    [MaxLength(1000)]
    public string? Notes { get; set; }

    #endregion

    #region Time-Based

    /// <summary>
    /// Expiration date/time (null = no expiration)
    /// </summary>
    public DateTime? ExpiresAt { get; set; }

    #endregion

    #region Source Information

    /// <summary>
    /// Related order ID
    /// </summary>
    public Guid? RelatedOrderId { get; set; }

    /// <summary>
    /// Related order number
    /// </summary>
    [MaxLength(50)]
    public string? RelatedOrderNumber { get; set; }

    /// <summary>
    /// Related order type (e.g., "SalesOrder", "WorkOrder")
    /// </summary>
    [MaxLength(50)]
    public string? RelatedOrderType { get; set; }

    #endregion

    #region Priority

    /// <summary>
    /// Priority (higher = more important)
    /// </summary>
    [Range(0, 100)]
    public int Priority { get; set; }

    #endregion
}
