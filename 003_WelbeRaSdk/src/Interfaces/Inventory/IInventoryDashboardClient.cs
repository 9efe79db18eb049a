#nullable enable
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Dashboard;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for inventory dashboard operations.
/// </summary>
public interface IInventoryDashboardClient
{
    /// <summary>
    /// Gets inventory dashboard data.
    /// </summary>
    Task<Result<InventoryDashboardDto>> GetDashboardAsync(
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default);
}
