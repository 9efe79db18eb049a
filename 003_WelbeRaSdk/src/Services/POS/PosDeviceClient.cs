/*
 * Sends POS device registration and heartbeat requests and lists the devices of a branch, each
 * through the inherited ExecuteApiCall. Register and heartbeat treat a null response as an error
 * by throwing InvalidOperationException inside the delegate. The branch listing instead turns a
 * null response into an empty list, so callers get an empty list rather than null.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Devices;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// POS Device client implementation
/// </summary>
public class PosDeviceClient : BaseSdkClient, IPosDeviceClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/devices";

    public PosDeviceClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PosDeviceDto>> RegisterAsync(RegisterPosDeviceRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<RegisterPosDeviceRequest, PosDeviceDto>($"{BaseUrl}/register", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no device"));
    }

    public Task<Result<PosDeviceDto>> HeartbeatAsync(PosDeviceHeartbeatRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.PostAsync<PosDeviceHeartbeatRequest, PosDeviceDto>($"{BaseUrl}/heartbeat", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned no device"));
    }

    public Task<Result<List<PosDeviceDto>>> GetForBranchAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        // The branch id goes into the path, not the query string.
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<List<PosDeviceDto>>($"{BaseUrl}/branch/{branchId}", cancellationToken: cancellationToken)
            ?? new List<PosDeviceDto>());
    }
}
