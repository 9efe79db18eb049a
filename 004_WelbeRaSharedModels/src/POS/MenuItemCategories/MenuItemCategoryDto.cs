namespace WelbeRa.Shared.Models.POS.MenuItemCategories;

/// <summary>
/// A menu category; the POS lists categories by DisplayOrder.
/// </summary>
public class MenuItemCategoryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public int DisplayOrder { get; set; }
}
