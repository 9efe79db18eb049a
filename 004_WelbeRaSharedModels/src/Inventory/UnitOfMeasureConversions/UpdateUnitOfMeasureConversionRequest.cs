/*
 * Replaces a conversion's units, factor and active flag by Id. Description is init-only here,
 * unlike the settable IsActive.
 */
namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

public class UpdateUnitOfMeasureConversionRequest
{
    public Guid Id { get; set; }
    public Guid FromUnitId { get; set; }
    public Guid ToUnitId { get; set; }
    public decimal ConversionFactor { get; set; }
    public string? Description { get; init; }
    public bool IsActive { get; set; }
}
