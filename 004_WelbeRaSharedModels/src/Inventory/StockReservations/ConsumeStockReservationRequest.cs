using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockReservations;

/// <summary>
/// Request to consume stock from a reservation
/// </summary>
public class ConsumeStockReservationRequest
{
    /// <summary>
    /// Stock reservation ID
    /// </summary>
    [Required]
    public Guid Id { get; set; }

    /// <summary>
    /// Quantity to consume
    /// </summary>
    [Required]
    [Range(0.001, double.MaxValue, ErrorMessage = "Consume quantity must be greater than 0")]
    public decimal Quantity { get; set; }
}
