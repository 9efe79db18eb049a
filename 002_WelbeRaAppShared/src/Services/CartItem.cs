using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// One line of a bill with its own quantity, modifiers and optional price override.
/// </summary>
public class CartItem
{
    public required MenuItemDto MenuItem { get; set; }

    // identity separate from MenuItem.Id so the same menu item can sit on a bill more than once (different notes/modifiers)
    public Guid CartItemId { get; set; } = Guid.NewGuid();
    public int Quantity { get; set; } = 1;
    public List<MenuItemModifierDto> SelectedModifiers { get; set; } = new();
    public string? Notes { get; set; }

    /// <summary>
    /// Manually overridden unit price. Null means bill at the menu price.
    /// </summary>
    public decimal? CustomUnitPrice { get; set; }

    public decimal ListUnitPrice => MenuPricing.ListPrice(MenuItem);

    /// <summary>The unit price that is actually billed: the manual override when set, otherwise the menu price.</summary>
    public decimal EffectiveUnitPrice => CustomUnitPrice ?? ListUnitPrice;

    /// <summary>
    /// Sum of the charged adjustments of the selected modifiers.
    /// </summary>
    public decimal ModifierPrice => SelectedModifiers.Sum(m => MenuPricing.ChargedAdjustment(m));

    /// <summary>
    /// Modifiers are charged once per unit: unit 10 plus modifiers 2 at quantity 3 gives 36.
    /// </summary>
    public decimal TotalPrice => (EffectiveUnitPrice + ModifierPrice) * Quantity;

    /// <summary>
    /// Tax on the line total at the menu item's tax rate (a percentage).
    /// </summary>
    public decimal TaxAmount => TotalPrice * (MenuItem.TaxRate / 100);
}
