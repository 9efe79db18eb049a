/*
 * Carries the fields for recording one stock movement of a product variant for a tenant, with
 * quantity and unit price tied to a unit of measure and an integer MovementType code.
 */
namespace WelbeRa.Shared.Models.Inventory.StockMovements;

public class CreateStockMovementRequest
{
    public string TenantId { get; set; } = null!;
    public Guid ProductVariantId { get; set; }
    public Guid? WarehouseId { get; set; }
    /// <summary>
    /// Both warehouse fields are nullable and independent, so nothing here requires either one to
    /// be set.
    /// </summary>
    public Guid? SourceWarehouseId { get; set; }
    public Guid UnitOfMeasureId { get; set; }
    public decimal Quantity { get; set; }
    public decimal UnitPrice { get; set; }
    public int MovementType { get; set; }
    public string? Reference { get; set; }
    public string? Notes { get; set; }
    public DateTime? MovementDate { get; set; }
    public Guid? BatchId { get; set; }
}
