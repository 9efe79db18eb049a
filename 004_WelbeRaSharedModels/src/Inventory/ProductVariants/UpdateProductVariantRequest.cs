namespace WelbeRa.Shared.Models.Inventory.ProductVariants;

/// <summary>
/// Changes to an existing product variant.
/// </summary>
public class UpdateProductVariantRequest
{
}
