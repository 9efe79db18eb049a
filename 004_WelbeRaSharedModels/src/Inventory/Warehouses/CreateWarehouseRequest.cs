namespace WelbeRa.Shared.Models.Inventory.Warehouses;

/// <summary>
/// Input for creating a warehouse.
/// </summary>
public class CreateWarehouseRequest
{
}
