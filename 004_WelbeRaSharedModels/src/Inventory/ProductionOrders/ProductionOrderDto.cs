/*
 * Describes a production order that runs a recipe in a warehouse to make an output variant, with
 * planned and actual quantities, cost and yield figures, and the consumed inputs. Only StatusName
 * is derived; each cost, variance and yield field is stored as supplied.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductionOrders;

public class ProductionOrderDto
{
    public Guid Id { get; set; }

    public Guid RecipeId { get; set; }
    public string OrderNumber { get; set; } = string.Empty;
    public string RecipeName { get; set; } = string.Empty;
    public string RecipeCode { get; set; } = string.Empty;
    
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; } = string.Empty;

    public Guid OutputProductVariantId { get; set; }
    public string OutputProductName { get; set; } = string.Empty;
    public Guid OutputUnitOfMeasureId { get; set; }
    public string OutputUnitCode { get; set; } = string.Empty;

    public decimal BatchMultiplier { get; set; }
    public decimal PlannedQuantity { get; set; }
    public decimal ActualQuantity { get; set; }

    public WelbeRa.Shared.Contracts.Enums.Inventory.ProductionOrderStatus Status { get; set; }
    /// <summary>
    /// Returns the enum member's name on each read; a status value that is not a defined member
    /// comes back as its number instead.
    /// </summary>
    public string StatusName => Status.ToString();

    public decimal TotalInputCost { get; set; }
    public decimal UnitCost { get; set; }

    public decimal YieldVariancePercentage { get; set; }

    // Cost variance tracking
    public decimal StandardUnitCost { get; set; }           // Expected per unit
    public decimal StandardTotalCost { get; set; }          // Expected total

    public decimal CostVariance { get; set; }
    public decimal CostVariancePercentage { get; set; }    // Variance %
    /// <summary>
    /// A stored flag that is not derived from CostVariance, so it must be set together with it.
    /// </summary>
    public bool HasCostVariance { get; set; }

    public decimal MaterialCostVariance { get; set; }

    public DateTime? ProducedOn { get; set; }
    public Guid? BatchId { get; set; }
    public DateTime? ExpiresOn { get; set; }

    public string? Notes { get; set; }

    /// <summary>
    /// Starts empty rather than null, so callers can enumerate inputs without a null check.
    /// </summary>
    public List<ProductionOrderInputDto> Inputs { get; set; } = [];
}
