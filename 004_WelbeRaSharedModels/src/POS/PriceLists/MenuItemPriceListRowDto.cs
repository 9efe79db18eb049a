namespace WelbeRa.Shared.Models.POS.PriceLists;

/// <summary>
/// A menu item's price in one price list.
/// </summary>
public class MenuItemPriceListRowDto
{
}
