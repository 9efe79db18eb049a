namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

/// <summary>
/// Changes to an existing unit of measure.
/// </summary>
public class UpdateUnitOfMeasureRequest
{
}
