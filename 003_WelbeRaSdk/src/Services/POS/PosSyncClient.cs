/*
 * Posts a batch of POS sync data to api/pos/sync/batch and returns the server's batch result
 * through the inherited ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Sync;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// POS Offline Sync client implementation
/// </summary>
public class PosSyncClient : BaseSdkClient, IPosSyncClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/sync";

    public PosSyncClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PosSyncBatchResult>> SendBatchAsync(PosSyncBatchRequest request, CancellationToken cancellationToken = default)
    {
        // A null response body is turned into an InvalidOperationException inside the delegate, so
        // the delegate never yields a null result.
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<PosSyncBatchRequest, PosSyncBatchResult>($"{BaseUrl}/batch", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no sync result"));
    }
}
