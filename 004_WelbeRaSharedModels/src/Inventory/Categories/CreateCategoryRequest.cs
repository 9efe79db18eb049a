namespace WelbeRa.Shared.Models.Inventory.Categories;

/// <summary>
/// Input for creating a category.
/// </summary>
public class CreateCategoryRequest
{
}
