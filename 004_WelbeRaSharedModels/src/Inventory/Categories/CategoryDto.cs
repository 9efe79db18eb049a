namespace WelbeRa.Shared.Models.Inventory.Categories;

/// <summary>
/// A category as the API returns it.
/// </summary>
public class CategoryDto
{
}
