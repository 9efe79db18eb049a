namespace WelbeRa.Shared.Models.Inventory.ProductVariants;

/// <summary>
/// A product variant as the API returns it.
/// </summary>
public class ProductVariantDto
{
}
