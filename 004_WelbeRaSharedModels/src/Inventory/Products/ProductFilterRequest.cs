namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Paging and filter options for listing product records.
/// </summary>
public class ProductFilterRequest
{
}
