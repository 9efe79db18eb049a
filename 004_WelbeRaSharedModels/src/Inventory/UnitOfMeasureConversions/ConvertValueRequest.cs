/*
 * Asks for Value to be converted from one unit of measure into another.
 */
namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

public class ConvertValueRequest
{
    public decimal Value { get; set; }
    public Guid FromUnitId { get; set; }
    public Guid ToUnitId { get; set; }
}
