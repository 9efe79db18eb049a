/*
 * Immutable request to update one unit of measure on a product, with its conversion factor,
 * default flags and barcode.
 */
namespace WelbeRa.Shared.Models.Inventory.Products;

public record UpdateProductUOMRequest
{
    public Guid Id { get; init; }
    public Guid ProductId { get; init; }
    public Guid UnitOfMeasureId { get; init; }
    public string? Name { get; init; }
    /// <summary>
    /// Defaults to 0 when omitted.
    /// </summary>
    public decimal ConversionFactor { get; init; }
    public bool IsBaseUOM { get; init; }
    public bool IsPurchaseDefault { get; init; }
    public bool IsSalesDefault { get; init; }
    public string? Barcode { get; init; }
}
