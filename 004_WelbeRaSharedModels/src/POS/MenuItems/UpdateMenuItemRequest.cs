namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// Changes a menu item.
/// </summary>
public class UpdateMenuItemRequest
{
}
