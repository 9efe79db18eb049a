namespace WelbeRa.Shared.Models.POS.MenuItemCategories;

/// <summary>
/// Creates a menu category.
/// </summary>
public class CreateMenuItemCategoryRequest
{
}
