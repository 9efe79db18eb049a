/*
 * Rolls a product's stock up across warehouses, with top-level totals and one WarehouseStockDto
 * per warehouse. Nothing here sums the rows, so the totals and WarehouseCount match them only if
 * the builder sets them that way.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductStock;

public class ProductStockSummaryDto
{
    public Guid ProductId { get; set; }
    public string ProductName { get; set; } = null!;
    public string ProductCode { get; set; } = null!;
    public decimal TotalOnHand { get; set; }
    public decimal TotalAllocated { get; set; }
    public decimal TotalAvailable { get; set; }
    public string BaseUOM { get; set; }
    public int WarehouseCount { get; set; }
    /// <summary>
    /// Stored rather than derived as on ProductStockDto, so it stays false unless set.
    /// </summary>
    public bool HasPackagingBreakdown { get; set; }
    public List<WarehouseStockDto> WarehouseBreakdown { get; set; } = [];
}

public class WarehouseStockDto
{
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; } = null!;
    public decimal OnHandQuantity { get; set; }
    public decimal AllocatedQuantity { get; set; }
    public decimal AvailableQuantity { get; set; }
    public PackagingBreakdownDto? PackagingBreakdown { get; set; }
}
