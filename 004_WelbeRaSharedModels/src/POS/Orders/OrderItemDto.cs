using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Contracts.Enums.POS;
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.Orders;

/// <summary>
/// One order line; its money fields and status are set by the server.
/// </summary>
public class OrderItemDto : AuditableDto
{
    public Guid OrderId { get; set; }
    public Guid MenuItemId { get; set; }
    public string? Name { get; set; }
    public string? Notes { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    /// <summary>
    /// Null when the item keeps its normal price; set when UnitPrice differs from it, for example
    /// from a custom price.
    /// </summary>
    public decimal? OriginalUnitPrice { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPercentage { get; set; }
    public decimal TaxRate { get; set; }
    public decimal TaxAmount { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Total { get; set; }
    /// <summary>
    /// Status is kept apart from the void fields, which stay null unless the item is voided.
    /// </summary>
    public OrderItemStatus Status { get; set; }
    public string? VoidReason { get; set; }
    public Guid? VoidedBy { get; set; }
    public DateTime? VoidedAt { get; set; }
    public int DisplayOrder { get; set; }
    public int CourseNumber { get; set; }
    /// <summary>
    /// IsFree, FreeReason and FreeAuthorizedBy record a line given at no charge and who allowed it.
    /// </summary>
    public bool IsFree { get; set; }
    public string? FreeReason { get; set; }
    public Guid? FreeAuthorizedBy { get; set; }
    
    /// <summary>
    /// True when the item is held (not released to kitchen).
    /// </summary>
    public bool IsHeld { get; set; }
    
    /// <summary>
    /// Reason the item is held.
    /// </summary>
    public string? HoldReason { get; set; }
    
    /// <summary>
    /// When the item was held.
    /// </summary>
    public DateTime? HeldAt { get; set; }
    
    /// <summary>
    /// When the item was released to kitchen.
    /// </summary>
    public DateTime? FiredAt { get; set; }
    
    /// <summary>
    /// Employee who fired the item.
    /// </summary>
    public Guid? FiredBy { get; set; }
    
    /// <summary>
    /// Resolved kitchen station for this item. Null if not yet released.
    /// </summary>
    public Guid? KitchenStationId { get; set; }
    /// <summary>
    /// Display name that goes with KitchenStationId; null together with it until released.
    /// </summary>
    public string? KitchenStationName { get; set; }
    
    /// <summary>
    /// When the item was sent to the kitchen display.
    /// </summary>
    public DateTime? SentToKitchenAt { get; set; }
    
    /// <summary>
    /// Table seat/guest number for split billing. Null = unassigned.
    /// </summary>
    public int? SeatNumber { get; set; }
    
    /// <summary>
    /// Starts empty, never null.
    /// </summary>
    public List<OrderItemModifierDto> Modifiers { get; set; } = new();
}
