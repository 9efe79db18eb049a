/*
 * Defines a conversion factor between two units for a tenant. Description and IsActive are
 * init-only, and IsActive defaults to true.
 */
namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

public class CreateUnitOfMeasureConversionRequest
{
    public string TenantId { get; set; } = null!;
    public Guid FromUnitId { get; set; }
    public Guid ToUnitId { get; set; }
    public decimal ConversionFactor { get; set; }
    public string? Description { get; init; }
    public bool IsActive { get; init; } = true;
}
