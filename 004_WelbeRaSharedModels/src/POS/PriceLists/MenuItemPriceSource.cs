namespace WelbeRa.Shared.Models.POS.PriceLists;

/// <summary>Provenance of a price resolved from the active price list
///     (docs/modules/pos/price-lists.md §4).</summary>
public enum MenuItemPriceSource
{
    /// <summary>No price-list override applies — the item's base price.</summary>
    BasePrice = 0,

    /// <summary>An active price-list row priced the item.</summary>
    Override = 1,

    /// <summary>No row for the item on the active list — the base price it resolved to.</summary>
    Fallback = 2
}
