/*
 * Carries one menu item as a flat transfer object with no logic of its own. It holds catalog
 * fields, a base price and a promotional effective price, availability and 86'd state, kitchen
 * routing, dietary flags, audit stamps and recipe food-cost figures. Every value is only what the
 * producer set, so figures derived from food cost are as current as LastCostCalculatedOn.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using System;

namespace WelbeRa.Shared.Models.POS.MenuItems;

public class MenuItemDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public decimal Price { get; set; }

    /// <summary>
    /// Price after promotional rules are applied.
    /// Null means unavailable on the requested date.
    /// </summary>
    public decimal? EffectivePrice { get; set; }

    public Guid CategoryId { get; set; }
    public string CategoryName { get; set; }
    public bool IsAvailable { get; set; }
    public string? ImageUrl { get; set; }

    /// <summary>Optional image shown to customers in the online ordering app.</summary>
    public string? WebImageUrl { get; set; }
    public decimal TaxRate { get; set; }
    /// <summary>
    /// Free text, unlike the TimeSpan preparation times on orders, so no format is enforced.
    /// </summary>
    public string? PreparationTime { get; set; }
    public int DisplayOrder { get; set; }
    public DateTime CreatedOn { get; set; }
    public string CreatedBy { get; set; }
    public DateTime? LastModifiedOn { get; set; }
    public string LastModifiedBy { get; set; }

    // 86'd fields
    public StockStatus StockStatus { get; set; }
    /// <summary>
    /// Is86d sits beside StockStatus, and nothing here keeps the two in step, so a consumer should
    /// not assume one implies the other.
    /// </summary>
    public bool Is86d { get; set; }
    public DateTime? The86dAt { get; set; }
    public Guid? The86dBy { get; set; }
    public string? The86dReason { get; set; }
    public DateTime? EstimatedRestockTime { get; set; }

    // Kitchen station routing
    public Guid? DefaultKitchenStationId { get; set; }
    public string? DefaultKitchenStationName { get; set; }

    // Dietary
    public bool IsVegetarian { get; set; }
    public bool IsVegan { get; set; }
    public bool IsGlutenFree { get; set; }

    // Food cost (recipe)
    public decimal? FoodCost { get; set; }
    public DateTime? LastCostCalculatedOn { get; set; }
    /// <summary>
    /// Nullable like FoodCost, so this and the profit figures can be absent together when no cost
    /// has been calculated.
    /// </summary>
    public decimal? FoodCostPercentage { get; set; }
    public decimal? GrossProfit { get; set; }
    public decimal? GrossMarginPercentage { get; set; }
}
