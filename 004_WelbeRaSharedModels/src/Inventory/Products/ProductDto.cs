namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// A product as the API returns it.
/// </summary>
public class ProductDto
{
}
