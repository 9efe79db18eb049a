namespace WelbeRa.Shared.Models.POS.MenuItemModifiers;

/// <summary>
/// Changes a modifier.
/// </summary>
public class UpdateMenuItemModifierRequest
{
}
