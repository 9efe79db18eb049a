namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

/// <summary>
/// A link between a menu item and a modifier group.
/// </summary>
public class MenuItemModifierGroupLinkDto
{
}
