namespace WelbeRa.Shared.Models.POS.MenuItemModifiers;

/// <summary>
/// Creates a modifier inside a modifier group.
/// </summary>
public class CreateMenuItemModifierRequest
{
}
