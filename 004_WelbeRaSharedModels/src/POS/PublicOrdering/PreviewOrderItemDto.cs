/*
 * Cart item for a totals preview: a menu item, its quantity and bare modifier ids.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class PreviewOrderItemDto
{
    public Guid MenuItemId { get; set; }
    public decimal Quantity { get; set; }
    public List<Guid> ModifierIds { get; set; } = new();
}
