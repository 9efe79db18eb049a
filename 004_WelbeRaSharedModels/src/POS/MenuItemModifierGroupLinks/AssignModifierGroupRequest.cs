namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

/// <summary>
/// Links a modifier group to a menu item.
/// </summary>
public class AssignModifierGroupRequest
{
}
