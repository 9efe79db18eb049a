/*
 * Reports production per recipe over a UTC period. Each row holds run counts, quantities, costs
 * and sales figures, and the summary's totals are worked out from those rows every time they are
 * read.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductionOrders;

public class ProductionSummaryDto
{
    public DateTime FromUtc { get; set; }
    public DateTime ToUtc { get; set; }

    /// <summary>
    /// Each total sums Items on every read, so it cannot fall out of step with the rows and is zero
    /// when there are none; for example, rows of 12.5 and 7.5 give 20.
    /// </summary>
    public decimal TotalInputCost => Items.Sum(i => i.TotalInputCost);
    public int TotalRuns => Items.Sum(i => i.RunCount);
    public decimal TotalUnconsumedValue => Items.Sum(i => i.UnconsumedValue);

    public List<ProductionSummaryItemDto> Items { get; set; } = new();
}

public class ProductionSummaryItemDto
{
    public Guid RecipeId { get; set; }
    public string RecipeName { get; set; } = string.Empty;
    public string RecipeCode { get; set; } = string.Empty;
    public Guid OutputProductVariantId { get; set; }
    public string OutputProductName { get; set; } = string.Empty;
    public string OutputUnitCode { get; set; } = string.Empty;
    public int RunCount { get; set; }
    public decimal PlannedQuantity { get; set; }
    public decimal ProducedQuantity { get; set; }
    public decimal TotalInputCost { get; set; }
    public decimal AverageUnitCost { get; set; }
    public decimal YieldVariancePercentage { get; set; }

    // Sales row — how many portions sold and in how many orders
    public decimal ConsumedQuantity { get; set; }
    public decimal PortionsSold { get; set; }
    public int OrderLineCount { get; set; }
    public int OrderCount { get; set; }
    public decimal UnconsumedQuantity { get; set; }
    public decimal UnconsumedValue { get; set; }
}
