/*
 * One cost calculation for a given recipe version: total and per-portion food cost, and
 * selling-price-based figures that are nullable along with SellingPrice. It also records the
 * costing method, notes, whether the calculation was automatic, and who created it.
 */
namespace WelbeRa.Shared.Models.POS.Recipes;

public class RecipeCostSnapshotDto
{
    public Guid Id { get; set; }
    public Guid RecipeId { get; set; }
    public int RecipeVersion { get; set; }
    public DateTime CalculatedOn { get; set; }

    public decimal TotalFoodCost { get; set; }
    public decimal CostPerPortion { get; set; }
    public decimal? SellingPrice { get; set; }
    public decimal? FoodCostPercentage { get; set; }
    public decimal? GrossProfit { get; set; }
    public decimal? GrossMarginPercentage { get; set; }

    public string CostMethodUsed { get; set; } = string.Empty;
    public string? Notes { get; set; }
    public bool IsAutomatic { get; set; }

    public Guid CreatedBy { get; set; }
}
