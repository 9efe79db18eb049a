namespace WelbeRa.Shared.Models.Inventory.ProductVariants;

/// <summary>
/// Input for creating a product variant.
/// </summary>
public class CreateProductVariantRequest
{
}
