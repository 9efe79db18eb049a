using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItems;

namespace WelbeRa.Shared.Models.POS.VoiceOrders;

/// <summary>
/// Menu items recognised in a spoken order, ready to place on the cart.
/// </summary>
public class VoiceOrderDraftDto
{
    /// <summary>The transcript the items were matched against.</summary>
    public string Transcript { get; set; } = string.Empty;

    /// <summary>Items that matched a menu item confidently enough to place.</summary>
    public List<VoiceOrderDraftLineDto> Lines { get; set; } = new();

    /// <summary>Phrases the model could not confidently match to a menu item.</summary>
    public List<string> Unmatched { get; set; } = new();
}

/// <summary>
/// One recognised item on a voice order.
/// </summary>
public class VoiceOrderDraftLineDto
{
    /// <summary>The matched menu item.</summary>
    public MenuItemDto MenuItem { get; set; } = null!;

    /// <summary>Quantity. At least one.</summary>
    public int Quantity { get; set; } = 1;

    /// <summary>
    /// Loaded when the item has modifier groups, so the cashier can see what it
    /// offers instead of placing the item with modifiers the customer never asked for.
    /// </summary>
    public List<MenuItemModifierDto> Modifiers { get; set; } = new();

    /// <summary>Special instructions spoken with the item.</summary>
    public string? Notes { get; set; }

    /// <summary>
    /// True when the item has modifier groups, so it should not go straight on the
    /// cart and the cashier should be offered its options instead.
    /// </summary>
    public bool NeedsModifierChoice { get; set; }

    /// <summary>The words from the transcript that produced this line, for correction.</summary>
    public string? HeardAs { get; set; }
}
