namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

/// <summary>
/// The modifier groups one menu item offers, as the POS menu lists them.
/// </summary>
public class MenuItemModifierGroupsDto
{
    public Guid MenuItemId { get; set; }
    public List<MenuItemModifierGroupDetailDto> Groups { get; set; } = new();
}
