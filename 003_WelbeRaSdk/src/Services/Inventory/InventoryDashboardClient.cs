/*
 * Fetches the inventory dashboard with one GET on its root route, optionally scoped to a
 * warehouse, and defers the call through ExecuteApiCall so it comes back as a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Dashboard;

namespace WelbeRa.Sdk.Services.Inventory
{
    public class InventoryDashboardClient(IApiClient apiClient) : BaseSdkClient, IInventoryDashboardClient
    {
        private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        private const string BaseUrl = "api/inventory/dashboard";
        
        public Task<Result<InventoryDashboardDto>> GetDashboardAsync(Guid? warehouseId = null, CancellationToken cancellationToken = default)
        {
            // The property is named after the parameter, so warehouseId is the key sent; it stays
            // null when no warehouse is given.
            var queryParams = new
            {
                warehouseId
            };
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<InventoryDashboardDto>(BaseUrl, queryParams, cancellationToken));
        }
    }
}
