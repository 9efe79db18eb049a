/*
 * Ingredient line inside a recipe update, checked by data annotations. The unit is marked
 * required, Quantity must be at least 0.0001, and WastePercentage must lie between 0 and 100.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Recipes;

public class UpdateRecipeIngredientRequest
{
    public Guid? Id { get; set; }
    public IngredientType IngredientType { get; set; }
    
    public Guid? ProductVariantId { get; set; }
    public Guid? ProductId { get; set; }
    public bool AllowAnyVariant { get; set; }
    
    public Guid? SubRecipeId { get; set; }

    [Required]
    public Guid UnitOfMeasureId { get; set; }

    [Range(0.0001, double.MaxValue)]
    public decimal Quantity { get; set; }

    [Range(0, 100)]
    public decimal WastePercentage { get; set; }

    public string? Notes { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsOptional { get; set; }
    /// <summary>
    /// Starts empty, so omitting it from the body gives no order types rather than null.
    /// </summary>
    public List<OrderType> ApplicableOrderTypes { get; set; } = [];
}
