namespace WelbeRa.Shared.Models.Inventory.Dashboard;

/// <summary>
/// An inventory dashboard as the API returns it.
/// </summary>
public class InventoryDashboardDto
{
}
