namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// When the menu last changed; a device whose cached menu carries the same stamp can keep it.
/// </summary>
public class MenuVersionDto
{
    public DateTime? LastChangedAt { get; set; }
}
