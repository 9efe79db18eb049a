namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Input for creating a packaging configuration of a product.
/// </summary>
public class CreatePackagingConfigDto
{
}
