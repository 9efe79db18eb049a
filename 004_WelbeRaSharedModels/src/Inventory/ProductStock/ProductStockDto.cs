/*
 * Carries one product's stock in one warehouse and optional bin, with quantities in a stated unit
 * and an optional packaging breakdown. Only HasPackagingBreakdown is derived; every other value is
 * filled in by whoever builds the object.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.ProductStock;

public class ProductStockDto : AuditableDto
{
    public Guid ProductId { get; set; }
    public string ProductName { get; set; } = null!;
    public string ProductCode { get; set; } = null!;
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; } = null!;
    public Guid? BinId { get; set; }
    public string? BinName { get; set; }
    public Guid UnitOfMeasureId { get; set; }
    public string UnitOfMeasureName { get; set; } = null!;
    public string UnitOfMeasureCode { get; set; } = null!;
    public decimal OnHandQuantity { get; set; }
    public decimal AllocatedQuantity { get; set; }
    public decimal AvailableQuantity { get; set; }
    public decimal ReorderPoint { get; set; }
    public decimal MaximumQuantity { get; set; }
    public DateTime LastCountDate { get; set; }
    public PackagingBreakdownDto? PackagingBreakdown { get; set; }
    /// <summary>
    /// Computed on each read, so it cannot disagree with PackagingBreakdown and has no setter to
    /// keep in step.
    /// </summary>
    public bool HasPackagingBreakdown => PackagingBreakdown != null;
}
