/*
 * Read view of one recipe ingredient. It holds IngredientType, nullable product-variant, product
 * and sub-recipe references with their display names and codes, a unit of measure, quantities with
 * waste, costs, and ordering and optional flags.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory.Products;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Recipes;

public class RecipeIngredientDto
{
    public Guid Id { get; set; }
    public Guid RecipeId { get; set; }

    public IngredientType IngredientType { get; set; }
    public Guid? ProductVariantId { get; set; }
    public string? ProductVariantName { get; set; }
    public string? ProductCode { get; set; }
    public string? ProductName { get; set; }
    public Guid? ProductId { get; set; }
    public Guid? OwningProductId { get; set; }
    public ProductType? ProductType { get; set; }
    public bool AllowAnyVariant { get; set; }

    public Guid? SubRecipeId { get; set; }
    public string? SubRecipeName { get; set; }
    public string? SubRecipeCode { get; set; }

    public Guid UnitOfMeasureId { get; set; }
    public string UnitOfMeasureName { get; set; } = string.Empty;
    public string UnitOfMeasureCode { get; set; } = string.Empty;

    public decimal Quantity { get; set; }
    public decimal WastePercentage { get; set; }
    /// <summary>
    /// Quantity, WastePercentage and EffectiveQuantity all arrive as set values; this type computes
    /// none of them from the others.
    /// </summary>
    public decimal EffectiveQuantity { get; set; }

    public decimal UnitCost { get; set; }
    public decimal TotalCost { get; set; }

    public string? Notes { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsOptional { get; set; }
    /// <summary>
    /// Starts empty rather than null, so clients can enumerate it without a null check.
    /// </summary>
    public List<OrderType> ApplicableOrderTypes { get; set; } = [];
}
