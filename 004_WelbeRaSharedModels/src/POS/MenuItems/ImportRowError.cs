namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// Why one row of a menu item import failed.
/// </summary>
public class ImportRowError
{
}
