namespace WelbeRa.Shared.Models.POS.MenuItemCategories;

/// <summary>
/// Changes a menu category.
/// </summary>
public class UpdateMenuItemCategoryRequest
{
}
