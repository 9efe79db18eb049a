namespace WelbeRa.Shared.Models.Inventory.Categories;

/// <summary>
/// Changes to an existing category. Id is text: the client compares it with the route id in
/// Guid.ToString form.
/// </summary>
public class UpdateCategoryRequest
{
    public string Id { get; set; } = null!;
}
