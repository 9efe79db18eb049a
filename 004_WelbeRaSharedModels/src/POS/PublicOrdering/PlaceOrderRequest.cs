/*
 * Line and modifier shapes for placing a public order, plus the status view returned afterwards.
 * Each line names a menu item, with a decimal Quantity that defaults to 1. A line may nest
 * modifiers, each with its own quantity, also defaulting to 1, and notes. Modifiers may be null.
 */
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class PublicOrderLineModifierRequest
{
    public Guid ModifierId { get; set; }
    public decimal Quantity { get; set; } = 1;
    public string? Notes { get; set; }
}

public class PublicOrderLineRequest
{
    public Guid MenuItemId { get; set; }
    public decimal Quantity { get; set; } = 1;
    public string? Notes { get; set; }
    public List<PublicOrderLineModifierRequest>? Modifiers { get; set; }
}

public class PublicOrderStatusDto
{
    public Guid Id { get; set; }
    public string? OrderNumber { get; set; }
    public OrderStatus Status { get; set; }
    public OrderType Type { get; set; }
    public DateTime? EstimatedReadyAt { get; set; }
    public decimal DeliveryCharge { get; set; }
    public decimal TotalAmount { get; set; }
    public bool IsPaid { get; set; }
    public string? CustomerNotes { get; set; }
    public List<PublicOrderItemDto> Items { get; set; } = new();
}
