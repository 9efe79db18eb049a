namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroups;

/// <summary>
/// Creates a modifier group.
/// </summary>
public class CreateMenuItemModifierGroupRequest
{
}
