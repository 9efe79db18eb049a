using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Orders;

/// <summary>
/// A modifier chosen on an order line. TotalPrice is UnitPrice times Quantity, or zero when free.
/// </summary>
public class OrderItemModifierDto : AuditableDto
{
    public Guid OrderItemId { get; set; }
    public Guid ModifierId { get; set; }
    public string Name { get; set; } = string.Empty;
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public decimal TotalPrice { get; set; }
    public bool IsFree { get; set; }
    public string? FreeReason { get; set; }
    public string? Notes { get; set; }
}
