namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// A packaging configuration as the API returns it.
/// </summary>
public class PackagingConfigurationDto
{
}
