namespace WelbeRa.Shared.Models.Inventory.Products;

/// <summary>
/// Input for creating a product UOM.
/// </summary>
public class CreateProductUOMRequest
{
    public Guid ProductId { get; set; }
}
