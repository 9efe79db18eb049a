using WelbeRa.Shared.Models.POS.MenuItemModifiers;

namespace WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

/// <summary>
/// A modifier group as offered on one menu item, with its selection rules and its modifiers.
/// A MaxSelection of one makes the group a single choice; zero means no upper limit.
/// </summary>
public class MenuItemModifierGroupDetailDto
{
    public Guid ModifierGroupId { get; set; }
    public string ModifierGroupName { get; set; } = string.Empty;
    public bool IsRequired { get; set; }
    public int MinSelection { get; set; }
    public int MaxSelection { get; set; }
    public List<MenuItemModifierDto> Modifiers { get; set; } = new();
}
