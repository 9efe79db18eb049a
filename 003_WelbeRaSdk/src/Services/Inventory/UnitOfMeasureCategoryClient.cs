/*
 * Fetches one tenant's unit-of-measure categories through IApiClient, wrapping the call in the
 * base class's ExecuteApiCall to produce a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client for UnitOfMeasureCategory API endpoints
/// </summary>
internal class UnitOfMeasureCategoryClient(IApiClient apiClient) : BaseSdkClient, IUnitOfMeasureCategoryClient
{
    private readonly IApiClient _apiClient = apiClient;
    private const string BaseUrl = "api/inventory/uom-categories";

    /// <summary>
    /// Gets the UnitOfMeasure categories of a tenant
    /// </summary>
    public async Task<Result<List<UnitOfMeasureCategoryDto>>> GetCategories(string tenantId, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            // The tenant id is inserted into the path as given, and default is passed for the
            // query argument. The path is BaseUrl followed by /categories/{tenantId}.
            return await _apiClient.GetAsync<List<UnitOfMeasureCategoryDto>>($"api/inventory/uom-categories/categories/{tenantId}", default, cancellationToken);
        });
    }
}
