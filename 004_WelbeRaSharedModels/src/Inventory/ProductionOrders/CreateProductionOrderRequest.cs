/*
 * Carries the recipe, warehouse and batch multiplier for a new production order; the multiplier
 * defaults to one.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.ProductionOrders;

public record CreateProductionOrderRequest
{
    public Guid RecipeId { get; init; }
    public Guid WarehouseId { get; init; }
    public decimal BatchMultiplier { get; init; } = 1m;
    public string? Notes { get; init; }
}
