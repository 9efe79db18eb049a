/*
 * Full recipe update with its ingredient lines, checked by data annotations. Code is required and
 * capped at 50 characters, Name is required and capped at 200, and Description is capped at 1000.
 * Yield must be at least 0.001 and defaults to 1. DifficultyLevel, when given, must be 1 to 5; a
 * null value passes the range check.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Recipes;

public class UpdateRecipeRequest
{
    public Guid Id { get; set; }

    [Required]
    [StringLength(50)]
    public string Code { get; set; } = string.Empty;

    [Required]
    [StringLength(200)]
    public string Name { get; set; } = string.Empty;

    [StringLength(1000)]
    public string? Description { get; set; }

    public RecipeType RecipeType { get; set; }
    public RecipeStatus Status { get; set; }

    public Guid? MenuItemId { get; set; }
    public Guid? OutputProductVariantId { get; set; }

    [Range(0.001, double.MaxValue)]
    public decimal Yield { get; set; } = 1;

    [Required]
    public Guid YieldUnitId { get; set; }

    public int? PrepTimeMinutes { get; set; }
    public int? CookTimeMinutes { get; set; }
    /// <summary>
    /// A separate input; nothing here computes it from prep and cook times.
    /// </summary>
    public int? TotalTimeMinutes { get; set; }
    public int? ShelfLifeHours { get; set; }
    public string? StorageInstructions { get; set; }

    [Range(1, 5)]
    public int? DifficultyLevel { get; set; }

    public string? PhotoUrl { get; set; }
    public string? Instructions { get; set; }

    public Guid? DefaultKitchenStationId { get; set; }

    public bool IsActive { get; set; }
    public string? ChangeReason { get; set; }

    /// <summary>
    /// Starts empty, so a body that omits it sends no ingredient lines rather than null.
    /// </summary>
    public List<UpdateRecipeIngredientRequest> Ingredients { get; set; } = new();
}
