namespace WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

/// <summary>
/// An unit of measure as the API returns it.
/// </summary>
public class UnitOfMeasureDto
{
}
