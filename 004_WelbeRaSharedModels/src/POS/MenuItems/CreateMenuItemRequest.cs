namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// Creates a menu item.
/// </summary>
public class CreateMenuItemRequest
{
}
