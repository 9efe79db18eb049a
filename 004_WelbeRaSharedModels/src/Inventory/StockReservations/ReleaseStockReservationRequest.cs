using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Request to release a stock reservation
/// </summary>
public class ReleaseStockReservationRequest
{
    /// <summary>
    /// Stock reservation ID
    /// </summary>
    [Required]
    public Guid Id { get; set; }

    /// <summary>
    /// Release reason
    /// </summary>
    [MaxLength(500)]
    public string? ReleaseReason { get; set; }
}
