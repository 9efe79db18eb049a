/*
 * Reads the active callers for one branch. The branch id goes in a query parameter rather than in
 * the path, and ExecuteApiCall wraps the raw list from the API client into a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Callers;

namespace WelbeRa.Sdk.Services.POS;

public class CallerClient : BaseSdkClient, ICallerClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/callers";

    public CallerClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<ActiveCallerDto>>> GetActiveCallersAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new { branchId };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<ActiveCallerDto>>($"{BaseUrl}/active", queryParams, cancellationToken));
    }
}
