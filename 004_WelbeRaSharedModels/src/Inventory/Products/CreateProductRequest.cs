namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Input for creating a product.
/// </summary>
public class CreateProductRequest
{
}
