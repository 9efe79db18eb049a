/*
 * Manages kitchen stations under api/pos/kitchen/stations: listing by branch, fetching one, and
 * create, update and delete. Each method makes one IApiClient call and returns the server's Result
 * envelope as deserialized, without going through ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Kitchen;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for kitchen station management.
/// </summary>
public class KitchenStationClient : BaseSdkClient, IKitchenStationClient
{
    /// <summary>
    /// Set once in the constructor, which rejects null.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/kitchen/stations";

    public KitchenStationClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<List<KitchenStationDto>>> GetByBranchAsync(
        Guid branchId,
        bool activeOnly = true,
        CancellationToken cancellationToken = default)
    {
        // Both values become query keys; when the caller passes nothing, activeOnly defaults to
        // true, so inactive stations are left out.
        var queryParams = new { branchId, activeOnly };
        return await _apiClient.GetAsync<Result<List<KitchenStationDto>>>(BaseUrl, queryParams, cancellationToken);
    }

    public async Task<Result<KitchenStationDto>> GetByIdAsync(
        Guid stationId,
        CancellationToken cancellationToken = default)
    {
        // The station id goes in the path, and no query object is sent.
        return await _apiClient.GetAsync<Result<KitchenStationDto>>($"{BaseUrl}/{stationId}", null, cancellationToken);
    }

    public async Task<Result<KitchenStationDto>> CreateAsync(
        CreateKitchenStationRequest request,
        CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<CreateKitchenStationRequest, Result<KitchenStationDto>>(BaseUrl, request, cancellationToken);
    }

    public async Task<Result<KitchenStationDto>> UpdateAsync(
        Guid stationId,
        UpdateKitchenStationRequest request,
        CancellationToken cancellationToken = default)
    {
        // The station id comes from the path argument rather than from the request body.
        return await _apiClient.PutAsync<UpdateKitchenStationRequest, Result<KitchenStationDto>>($"{BaseUrl}/{stationId}", request, cancellationToken);
    }

    public async Task<Result<bool>> DeleteAsync(
        Guid stationId,
        CancellationToken cancellationToken = default)
    {
        // Unlike DeliveryZoneClient.DeleteAsync, the bool comes from the server's Result instead
        // of being set to true locally.
        return await _apiClient.DeleteAsync<Result<bool>>($"{BaseUrl}/{stationId}", cancellationToken);
    }
}
