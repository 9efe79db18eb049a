/*
 * Immutable request to update a product: init-only properties are set only at construction, and a
 * changed copy needs a with expression.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory.Products;

namespace WelbeRa.Shared.Models.Inventory.Products;

public record UpdateProductRequest
{
    public Guid Id { get; init; }
    public Guid CategoryId { get; init; }
    public ProductType ProductType { get; init; }
    /// <summary>
    /// Defaults to Purchased when the sender omits it, while Taxable and IsActive default to false.
    /// </summary>
    public ProcurementType ProcurementType { get; init; } = ProcurementType.Purchased;
    public string? Code { get; init; }
    public string Name { get; init; } = null!;
    public string? Description { get; init; }
    public string? ImageUrl { get; init; }
    public Guid? DefaultUnitOfMeasureId { get; init; }
    /// <summary>
    /// Nullable, so an omitted value stays null instead of becoming 0.
    /// </summary>
    public decimal? Price { get; init; }
    public decimal? UnitCost { get; init; }
    public decimal? ReorderLevel { get; init; }
    public decimal? ReorderQuantity { get; init; }
    public decimal? MinimumStock { get; init; }
    public decimal? MaximumStock { get; init; }
    public bool Taxable { get; init; }
    public bool IsActive { get; init; }
}
