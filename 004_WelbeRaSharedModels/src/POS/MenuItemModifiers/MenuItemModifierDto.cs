namespace WelbeRa.Shared.Models.POS.MenuItemModifiers;

/// <summary>
/// One option inside a modifier group, with what it adds to the item's price.
/// EffectivePriceAdjustment, when set, is what is charged instead of PriceAdjustment.
/// </summary>
public class MenuItemModifierDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public decimal PriceAdjustment { get; set; }
    public decimal? EffectivePriceAdjustment { get; set; }
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }
}
