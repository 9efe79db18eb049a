namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// A product supplier configuration as the API returns it.
/// </summary>
public class ProductSupplierConfigurationDto
{
}
