/*
 * Holds one material line of a production order, with planned versus actual quantity and cost.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductionOrders;

public class ProductionOrderInputDto
{
    public Guid Id { get; set; }

    public Guid? ProductVariantId { get; set; }
    public Guid? ProductId { get; set; }
    public string MaterialName { get; set; } = string.Empty;

    public Guid UnitOfMeasureId { get; set; }
    public string UnitCode { get; set; } = string.Empty;

    public decimal PlannedQuantity { get; set; }
    public decimal ActualQuantity { get; set; }

    public decimal UnitCost { get; set; }
    public decimal TotalCost { get; set; }

    /// <summary>
    /// Computed on each read: planned 10 and actual 12 gives 2, actual 8 gives -2, so a negative
    /// value means less was used than planned.
    /// </summary>
    public decimal QuantityVariance => ActualQuantity - PlannedQuantity;

    public string? Notes { get; set; }
    public int DisplayOrder { get; set; }
}
