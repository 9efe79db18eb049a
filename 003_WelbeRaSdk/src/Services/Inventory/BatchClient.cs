/*
 * Wraps the inventory batch endpoints of the HTTP API as typed async calls. They cover listing
 * with a filter, reading, creating, updating and deleting one batch by id, setting its quality
 * status, and listing batches near expiry. Each method builds a route under the batches path and
 * hands a delegate that calls the injected IApiClient to the inherited ExecuteApiCall, which
 * yields the Result. The class itself keeps only the injected client and the route constant.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Batches;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.Inventory;

public class BatchClient : BaseSdkClient, IBatchClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/batches";

    public BatchClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<BatchDto>>> GetAllAsync(BatchFilterRequest request, CancellationToken cancellationToken = default)
    {
        // Filtering and paging both travel inside the request object handed to GetAsync alongside
        // the route, and this method adds nothing to it.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<BatchDto>>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<BatchDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<BatchDto>($"{BaseUrl}/{id}", cancellationToken: cancellationToken));
    }

    public async Task<Result<BatchDto>> CreateAsync(CreateBatchRequest request, CancellationToken cancellationToken = default)
    {
        // A null body from the POST becomes an InvalidOperationException thrown inside the
        // delegate, so ExecuteApiCall sees a thrown error rather than a null value to wrap as the
        // created batch.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateBatchRequest, BatchDto>(BaseUrl, request, cancellationToken) ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<BatchDto>> UpdateAsync(Guid id, UpdateBatchRequest request, CancellationToken cancellationToken = default)
    {
        // Null is handled the same way as in CreateAsync, and the id goes only into the route
        // without being checked against the request body.
        return await ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateBatchRequest, BatchDto>($"{BaseUrl}/{id}", request, cancellationToken) ?? throw new InvalidOperationException("API returned null"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));
    }

    public async Task<Result<bool>> SetQualityStatusAsync(Guid id, SetBatchQualityStatusRequest request, CancellationToken cancellationToken = default)
    {
        // The POST's bool reply is used directly, and no null check is needed because bool cannot
        // be null.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<SetBatchQualityStatusRequest, bool>($"{BaseUrl}/{id}/quality-status", request, cancellationToken));
    }

    public Task<Result<List<BatchDto>>> GetExpiringBatchesAsync(int daysUntilExpiry = 30, bool includeExpired = false, CancellationToken cancellationToken = default)
    {
        // The defaults ask for batches expiring within 30 days and leave out ones already expired,
        // and GetAsync receives them under the property names daysUntilExpiry and includeExpired.
        var queryParams = new { daysUntilExpiry, includeExpired };
        // The route is written out rather than built from BaseUrl, so changing BaseUrl would leave
        // this call on the old prefix.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<BatchDto>>("api/inventory/batches/expiring", queryParams, cancellationToken));
    }
}
