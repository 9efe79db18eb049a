/*
 * Wraps the delivery-driver endpoints of the POS API: paged list, available drivers, read by id,
 * create, update and status change. Most methods build a route under the drivers prefix and pass
 * one IApiClient call to the inherited ExecuteApiCall. The available-drivers read is the
 * exception: it awaits the client directly and expects the server body to already be a Result.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;

namespace WelbeRa.Sdk.Services.POS;

public class DeliveryDriverClient : BaseSdkClient, IDeliveryDriverClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/delivery-drivers";

    public DeliveryDriverClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<DeliveryDriverDto>>> GetAllAsync(
        DeliveryDriverFilterRequest? filter = null,
        CancellationToken cancellationToken = default)
    {
        // A null filter sends no query object; otherwise each field is copied by name, so a new
        // filter property must be added here before it is sent.
        var queryParams = filter != null ? new
        {
            filter.SearchTerm,
            filter.Status,
            filter.IsActive,
            filter.PageNumber,
            filter.PageSize,
            filter.SortBy,
            filter.SortDescending
        } : null;

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<DeliveryDriverDto>>(
            $"{BaseUrl}", queryParams, cancellationToken));
    }

    public async Task<Result<List<DeliveryDriverDto>>> GetAvailableAsync(
        CancellationToken cancellationToken = default)
    {
        // The body is read as a Result wrapper rather than a bare list, and ExecuteApiCall is
        // bypassed; a null response becomes a failure with a fixed message.
        var response = await _apiClient.GetAsync<Result<List<DeliveryDriverDto>>>(
            "api/pos/delivery-drivers/available", null, cancellationToken);
        
        return response ?? Result<List<DeliveryDriverDto>>.Failure("Failed to get available drivers");
    }

    public Task<Result<DeliveryDriverDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<DeliveryDriverDto>(
            $"{BaseUrl}/{id}", null, cancellationToken));
    }

    public Task<Result<DeliveryDriverDto>> CreateAsync(
        CreateDeliveryDriverRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateDeliveryDriverRequest, DeliveryDriverDto>(
            $"{BaseUrl}", request, cancellationToken));
    }

    public Task<Result<DeliveryDriverDto>> UpdateAsync(
        Guid id,
        UpdateDeliveryDriverRequest request,
        CancellationToken cancellationToken = default)
    {
        // Overwrites the Id on the caller's own request object so the body matches the route id;
        // the caller sees this change after the call.
        request.Id = id;
        
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateDeliveryDriverRequest, DeliveryDriverDto>(
            $"{BaseUrl}/{id}", request, cancellationToken));
    }

    public Task<Result<DeliveryDriverDto>> UpdateStatusAsync(
        Guid id,
        DriverStatus status,
        CancellationToken cancellationToken = default)
    {
        // Only the status goes in the body; the driver id travels in the route.
        var request = new UpdateDriverStatusRequest { Status = status };
        
        return ExecuteApiCall(() => _apiClient.PostAsync<UpdateDriverStatusRequest, DeliveryDriverDto>(
            $"{BaseUrl}/{id}/status", request, cancellationToken));
    }
}
