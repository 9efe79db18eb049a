namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroups;

/// <summary>
/// Changes a modifier group.
/// </summary>
public class UpdateMenuItemModifierGroupRequest
{
}
