namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

/// <summary>
/// Input for creating a unit of measure.
/// </summary>
public class CreateUnitOfMeasureRequest
{
}
