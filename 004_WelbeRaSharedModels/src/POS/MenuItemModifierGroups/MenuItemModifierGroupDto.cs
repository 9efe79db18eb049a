namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroups;

/// <summary>
/// A modifier group, such as Size or Extras.
/// </summary>
public class MenuItemModifierGroupDto
{
}
