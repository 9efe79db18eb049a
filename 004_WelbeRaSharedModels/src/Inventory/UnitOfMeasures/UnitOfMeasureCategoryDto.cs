/*
 * Read model of a unit category with a required name and an optional code and description.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

public class UnitOfMeasureCategoryDto : AuditableDto
{
    public string Name { get; set; } = null!;
    public string? Code { get; set; }
    public string? Description { get; set; }
}
