using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.PriceLists;

/// <summary>
/// All prices a menu item has across every price list in a tenant.
/// </summary>
public class MenuItemPricesDto
{
    /// <summary>
    /// One row per price list in the tenant, with BasePrice repeated here so a client can compare
    /// each list against it without a second call.
    /// </summary>
    public Guid MenuItemId { get; set; }
    public string MenuItemName { get; set; }
    public decimal BasePrice { get; set; }
    public List<MenuItemPriceListRowDto> PriceLists { get; set; } = [];
}

/// <summary>
/// Full item/modifier price matrix for one price list – for the grid editor.
/// </summary>
public class PriceListPricesDto
{
    /// <summary>
    /// Grid payload for one price list, holding every item and modifier row, whether or not that
    /// list overrides it.
    /// </summary>
    public Guid PriceListId { get; set; }
    public string PriceListName { get; set; }
    public List<PriceListItemRowDto> Items { get; set; } = [];
    public List<PriceListModifierRowDto> Modifiers { get; set; } = [];
}

public class PriceListItemRowDto
{
    public Guid MenuItemId { get; set; }
    public string MenuItemName { get; set; }
    public string? CategoryName { get; set; }
    /// <summary>
    /// A null OverridePrice means this list has no own price for the item, and BasePrice is the one
    /// shown.
    /// </summary>
    public decimal BasePrice { get; set; }
    /// <summary>This list's own price, if any.</summary>
    public decimal? OverridePrice { get; set; }
}

public class PriceListModifierRowDto
{
    public Guid ModifierId { get; set; }
    public string ModifierName { get; set; }
    public string? GroupName { get; set; }
    /// <summary>
    /// Same pattern as items: a null OverridePriceAdjustment means the base adjustment applies.
    /// </summary>
    public decimal BasePriceAdjustment { get; set; }
    public decimal? OverridePriceAdjustment { get; set; }
}

/// <summary>
/// Create and update carry the same fields, so a new setting must be added to both classes.
/// </summary>
public class CreatePriceListRequest
{
    public string Code { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
    public int Priority { get; set; }
    /// <summary>
    /// Both effective dates are optional, and a null bound leaves that side of the window open.
    /// </summary>
    public DateTime? EffectiveFrom { get; set; }
    public DateTime? EffectiveTo { get; set; }
    /// <summary>
    /// Optional link to another price list; nothing here stops a list pointing to itself or forming
    /// a loop.
    /// </summary>
    public Guid? FallbackPriceListId { get; set; }
}

public class UpdatePriceListRequest
{
    public string Code { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
    public int Priority { get; set; }
    public DateTime? EffectiveFrom { get; set; }
    public DateTime? EffectiveTo { get; set; }
    public Guid? FallbackPriceListId { get; set; }
}

/// <summary>
/// The item and modifier prices to save for a price list.
/// </summary>
public class SetPriceListPricesRequest
{
    /// <summary>
    /// Both lists start empty, so a body that omits one side is sent as an empty list, never as
    /// null.
    /// </summary>
    public List<SetMenuItemPriceRequest> Items { get; set; } = [];
    public List<SetModifierPriceRequest> Modifiers { get; set; } = [];
}

public class SetMenuItemPriceRequest
{
    public Guid MenuItemId { get; set; }
    /// <summary>Null removes the override (item follows the base price).</summary>
    public decimal? Price { get; set; }
}

public class SetModifierPriceRequest
{
    public Guid ModifierId { get; set; }
    /// <summary>
    /// As with item prices, a null adjustment clears this list's override for the modifier.
    /// </summary>
    public decimal? PriceAdjustment { get; set; }
}
