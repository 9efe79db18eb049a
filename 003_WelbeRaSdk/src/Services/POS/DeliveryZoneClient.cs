/*
 * Wraps the delivery-zone endpoints under api/pos/delivery-zones: zone records, the areas mapped
 * to each zone, and per-branch zone settings. Every method builds a URL from BaseUrl, makes one
 * call through the injected IApiClient and passes that call to the inherited ExecuteApiCall.
 * ExecuteApiCall turns the plain DTO the lambda returns into the Result the caller receives. The
 * client keeps no state between calls apart from the API client, so its methods can be called in
 * any order.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for delivery zone operations
/// </summary>
public class DeliveryZoneClient : BaseSdkClient, IDeliveryZoneClient
{
    /// <summary>
    /// Shared by every method; the constructor refuses null, so it is always set.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative root for every route here; zone ids, "area-mappings" and "branch-settings" segments
    /// are appended to it.
    /// </summary>
    private const string BaseUrl = "api/pos/delivery-zones";

    public DeliveryZoneClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    #region Zone Configuration

    /// <summary>
    /// A null filter sends null query parameters; otherwise only the six listed filter properties
    /// go out as query values, so any other property on the request never reaches the server.
    /// </summary>
    public Task<Result<PaginatedList<DeliveryZoneDto>>> GetAllAsync(DeliveryZoneFilterRequest? filter = null, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The anonymous object's property names become the query keys, for example SearchTerm
            // and PageNumber.
            var queryParams = filter != null ? new
            {
                filter.SearchTerm,
                filter.IsActive,
                filter.PageNumber,
                filter.PageSize,
                filter.SortBy,
                filter.SortDescending
            } : null;
            return await _apiClient.GetAsync<PaginatedList<DeliveryZoneDto>>(BaseUrl, queryParams, cancellationToken);
        });
    }

    /// <summary>
    /// Gets only active delivery zones (useful for dropdowns/selectors).
    /// </summary>
    public Task<Result<List<DeliveryZoneDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        // Reuses the paged list endpoint rather than a dedicated route, asking for active zones
        // with a page size of 100.
        return ExecuteApiCall(async () =>
        {
            var queryParams = new { IsActive = true, PageSize = 100 };
            var response = await _apiClient.GetAsync<PaginatedList<DeliveryZoneDto>>(BaseUrl, queryParams, cancellationToken);
            // Only the Items of that single page are returned, with no further pages fetched; a
            // null response becomes an empty list, so callers get a list rather than null.
            return response?.Items ?? new List<DeliveryZoneDto>();
        });
    }

    public Task<Result<DeliveryZoneDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The zone id goes in the path, and no query parameters are sent.
            return await _apiClient.GetAsync<DeliveryZoneDto>($"{BaseUrl}/{id}", null, cancellationToken);
        });
    }

    public Task<Result<DeliveryZoneDto>> CreateAsync(CreateDeliveryZoneRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Posts the request body to the collection root and returns the zone the server sends
            // back.
            return await _apiClient.PostAsync<CreateDeliveryZoneRequest, DeliveryZoneDto>(BaseUrl, request, cancellationToken);
        });
    }

    public Task<Result<DeliveryZoneDto>> UpdateAsync(Guid id, UpdateDeliveryZoneRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // PUT to the zone's own path; the id comes from the argument, not from the request
            // body.
            return await _apiClient.PutAsync<UpdateDeliveryZoneRequest, DeliveryZoneDto>($"{BaseUrl}/{id}", request, cancellationToken);
        });
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The response body is read as object and discarded.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/{id}", cancellationToken);
            // True is returned once the DELETE call completes without throwing; the server's reply
            // is not inspected.
            return true;
        });
    }

    #endregion

    #region Area Mappings

    public Task<Result<List<DeliveryZoneAreaMappingDto>>> GetAreaMappingsAsync(Guid zoneId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Mappings are read under the owning zone's path.
            return await _apiClient.GetAsync<List<DeliveryZoneAreaMappingDto>>($"{BaseUrl}/{zoneId}/area-mappings", null, cancellationToken);
        });
    }

    public Task<Result<DeliveryZoneAreaMappingDto>> AddAreaMappingAsync(Guid zoneId, CreateDeliveryZoneAreaMappingRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Adds one mapping under the zone given in the path.
            return await _apiClient.PostAsync<CreateDeliveryZoneAreaMappingRequest, DeliveryZoneAreaMappingDto>($"{BaseUrl}/{zoneId}/area-mappings", request, cancellationToken);
        });
    }

    public Task<Result<List<DeliveryZoneAreaMappingDto>>> BulkAddAreaMappingsAsync(Guid zoneId, BulkCreateAreaMappingsRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The bulk route returns the list of mappings the server created.
            return await _apiClient.PostAsync<BulkCreateAreaMappingsRequest, List<DeliveryZoneAreaMappingDto>>($"{BaseUrl}/{zoneId}/area-mappings/bulk", request, cancellationToken);
        });
    }

    public Task<Result<bool>> DeleteAreaMappingAsync(Guid mappingId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Deletion addresses the mapping by its own id under /area-mappings, with no zone id
            // in the path.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/area-mappings/{mappingId}", cancellationToken);
            // As with zone deletion, success means only that the call did not throw.
            return true;
        });
    }

    #endregion

    #region Branch Zone Settings

    public Task<Result<List<BranchDeliveryZoneSettingDto>>> GetBranchSettingsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Queries by branch through the branch-settings/branch/{branchId} route, the reverse
            // of the by-zone lookup below.
            return await _apiClient.GetAsync<List<BranchDeliveryZoneSettingDto>>($"{BaseUrl}/branch-settings/branch/{branchId}", null, cancellationToken);
        });
    }

    /// <summary>
    /// Gets all branch settings for a specific zone (across all branches).
    /// </summary>
    public Task<Result<List<BranchDeliveryZoneSettingDto>>> GetBranchSettingsByZoneAsync(Guid zoneId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Here the zone id comes first in the path, followed by branch-settings.
            return await _apiClient.GetAsync<List<BranchDeliveryZoneSettingDto>>($"{BaseUrl}/{zoneId}/branch-settings", null, cancellationToken);
        });
    }

    public Task<Result<BranchDeliveryZoneSettingDto>> SaveBranchSettingAsync(SaveBranchDeliveryZoneSettingRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Save always uses POST to the same route, with no separate PUT for an update.
            return await _apiClient.PostAsync<SaveBranchDeliveryZoneSettingRequest, BranchDeliveryZoneSettingDto>($"{BaseUrl}/branch-settings", request, cancellationToken);
        });
    }

    public Task<Result<List<BranchDeliveryZoneSettingDto>>> BulkSaveBranchSettingsAsync(BulkSaveBranchZoneSettingsRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Sends many settings in one request and returns the resulting list.
            return await _apiClient.PostAsync<BulkSaveBranchZoneSettingsRequest, List<BranchDeliveryZoneSettingDto>>($"{BaseUrl}/branch-settings/bulk", request, cancellationToken);
        });
    }

    public Task<Result<bool>> DeleteBranchSettingAsync(Guid settingId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Settings are deleted by their own id, independent of zone or branch.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/branch-settings/{settingId}", cancellationToken);
            return true;
        });
    }

    #endregion
}
