namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Input for creating a product supplier configuration.
/// </summary>
public class CreateProductSupplierConfigurationRequest
{
}
