using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Request to update a stock reservation
/// </summary>
public class UpdateStockReservationRequest
{
    /// <summary>
    /// Stock reservation ID
    /// </summary>
    [Required]
    public Guid Id { get; set; }

    /// <summary>
    /// Reserved quantity
    /// </summary>
    [Required]
    [Range(0.001, double.MaxValue, ErrorMessage = "Reserved quantity must be greater than 0")]
    public decimal ReservedQuantity { get; set; }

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

    /// <summary>
    /// Expiration date/time
    /// </summary>
    public DateTime? ExpiresAt { get; set; }

    /// <summary>
    /// Priority (higher = more important)
    /// </summary>
    [Range(0, 100)]
    public int Priority { get; set; }
}
