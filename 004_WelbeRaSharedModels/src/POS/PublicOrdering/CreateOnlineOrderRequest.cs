using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class CreateOnlineOrderRequest
{
    [Required]
    [EnumDataType(typeof(OrderType), ErrorMessage = "Only DineIn and TakeOut orders can be placed through the public API.")]
    public OrderType Type { get; set; } = OrderType.Delivery;

    public Guid? DeliveryZoneId { get; set; }
    /// <summary>
    /// Guest contact fields for callers without a customer account. All of them are optional at
    /// this layer.
    /// </summary>
    public string? GuestName { get; set; }
    public string? GuestPhone { get; set; }
    public string? GuestDeliveryAddress { get; set; }
    public string? CustomerNotes { get; set; }

    /// <summary>
    /// Future-dated fulfillment for delivery and pickup orders. When set and at least one
    /// FulfillmentWindow exists for the day, the microservice auto-assigns the earliest
    /// matching window with capacity. Delivery orders default to a 1-hour prep lead;
    /// pickup orders default to a 30-minute lead. The customer's value is treated as a
    /// soft preference and may be bumped to the next available slot.
    /// </summary>
    public DateTime? RequestedFulfillmentDate { get; set; }

    public string? PromoCode { get; set; }
    public bool WhatsAppOptIn { get; set; }

    /// <summary>
    /// Origin channel for this order. When null, the microservice defaults to
    /// <see cref="OrderSource.OnlineWebsite"/> on public endpoints and
    /// <see cref="OrderSource.PosTerminal"/> on staff endpoints. Callers may pass an explicit
    /// value from the public attribution allowlist (OnlineWebsite, Pwa, Api, Marketplace,
    /// Kiosk, SelfOrder, Phone) — POS-only sources (PosTerminal, WaiterPad) must come from
    /// the staff path; the handler enforces this and ignores any disallowed value.
    /// </summary>
    public OrderSource? Source { get; set; }

    /// <summary>
    /// Required rejects a null list and MinLength(1) rejects an empty one, so at least one line is
    /// always present.
    /// </summary>
    [Required]
    [MinLength(1)]
    public List<PublicOrderLineRequest> Items { get; set; } = new();
}
