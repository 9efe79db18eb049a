namespace WelbeRa.Shared.Models.Inventory.SKUs;

/// <summary>
/// Short form of a product with its default SKU, for lists.
/// </summary>
public class ProductSummaryDto
{
}
