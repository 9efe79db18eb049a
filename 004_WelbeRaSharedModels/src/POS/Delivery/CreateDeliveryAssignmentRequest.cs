/*
 * Requests a delivery for an order; zone and fee may be omitted, and notes are capped at 1000
 * characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class CreateDeliveryAssignmentRequest
{
    [Required]
    public Guid OrderId { get; set; }

    public Guid? ZoneId { get; set; }

    public decimal? DeliveryFee { get; set; }

    [StringLength(1000)]
    public string? Notes { get; set; }
}
