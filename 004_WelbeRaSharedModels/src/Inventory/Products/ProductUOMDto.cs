namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// A product UOM as the API returns it.
/// </summary>
public class ProductUOMDto
{
}
