/*
 * Read model of a conversion between two units, each shown by Id, name and code, with its factor
 * and active flag. Audit fields come from AuditableDto.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

public class UnitOfMeasureConversionDto : AuditableDto
{
    public Guid FromUnitId { get; set; }
    public string? FromUnitName { get; set; }
    public string? FromUnitCode { get; set; }

    public Guid ToUnitId { get; set; }
    public string? ToUnitName { get; set; }
    public string? ToUnitCode { get; set; }

    public decimal ConversionFactor { get; set; }
    public bool IsActive { get; set; }
}
