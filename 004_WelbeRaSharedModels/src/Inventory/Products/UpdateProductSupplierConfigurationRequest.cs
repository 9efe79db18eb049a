namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Changes to an existing product supplier configuration.
/// </summary>
public class UpdateProductSupplierConfigurationRequest
{
}
