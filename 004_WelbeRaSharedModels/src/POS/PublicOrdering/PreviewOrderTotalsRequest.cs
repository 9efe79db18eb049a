using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class PreviewOrderTotalsRequest
{
    /// <summary>
    /// 0=DineIn, 1=TakeOut, 2=Delivery. Typed as int to avoid pulling <see cref="OrderType"/> through the
    /// shared DTO surface - the handler casts to <see cref="OrderType"/>.
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// Only relevant when Type is 2 (Delivery). For the other types it can stay null.
    /// </summary>
    public Guid? DeliveryZoneId { get; set; }

    public string? PromoCode { get; set; }

    /// <summary>
    /// An empty list binds as empty, never as null.
    /// </summary>
    public List<PreviewOrderItemDto> Items { get; set; } = new();
}
