/*
 * Requests a delivery for an order through an external provider, optionally with that provider's
 * own order id of up to 100 characters, a zone, a fee and notes of up to 1000 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class CreateThirdPartyDeliveryRequest
{
    [Required]
    public Guid OrderId { get; set; }

    [Required]
    public ThirdPartyProvider Provider { get; set; }

    [StringLength(100)]
    public string? ThirdPartyOrderId { get; set; }

    public Guid? ZoneId { get; set; }

    public decimal? DeliveryFee { get; set; }

    [StringLength(1000)]
    public string? Notes { get; set; }
}
