namespace WelbeRa.Shared.Models.POS.MenuImages;

/// <summary>The part of the menu a stored image belongs to.</summary>
public enum MenuImageTarget
{
    /// <summary>
    /// Numbering starts at 1, so a default of zero matches no target.
    /// </summary>
    MenuItemPos = 1,
    MenuItemWeb = 2,
    Category = 3
}
