namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

/// <summary>
/// Changes how a linked modifier group applies to its menu item.
/// </summary>
public class UpdateModifierGroupLinkRequest
{
}
