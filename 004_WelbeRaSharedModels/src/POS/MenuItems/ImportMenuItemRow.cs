namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// One row of a menu item import.
/// </summary>
public class ImportMenuItemRow
{
}
