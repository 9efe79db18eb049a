namespace WelbeRa.Shared.Models.Inventory.Warehouses;

/// <summary>
/// A warehouse as the API returns it.
/// </summary>
public class WarehouseDto
{
}
