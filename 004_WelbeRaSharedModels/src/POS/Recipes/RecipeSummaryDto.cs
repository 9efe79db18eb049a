/*
 * Compact recipe row for lists. It holds identity, type and status, the linked menu item, yield
 * with its unit, per-portion cost and food-cost percentage, the version number, and the last
 * costing time. FoodCostPercentage and LastCostCalculatedOn are nullable, so either may be absent.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Recipes;

public class RecipeSummaryDto
{
    public Guid Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public RecipeType RecipeType { get; set; }
    public RecipeStatus Status { get; set; }

    public Guid? MenuItemId { get; set; }
    public string? MenuItemName { get; set; }

    public decimal Yield { get; set; }
    public Guid YieldUnitId { get; set; }
    public string YieldUnitName { get; set; } = string.Empty;
    public string YieldUnitCode { get; set; } = string.Empty;

    public decimal CostPerPortion { get; set; }
    public decimal? FoodCostPercentage { get; set; }

    public bool IsActive { get; set; }
    public int VersionNumber { get; set; }
    public DateTime? LastCostCalculatedOn { get; set; }
}
