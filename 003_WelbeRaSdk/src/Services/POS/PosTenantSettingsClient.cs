/*
 * Reads and replaces POS settings at the single path api/pos/settings, using GET to read and PUT
 * to update, each wrapped by the inherited ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// POS Tenant Settings client implementation
/// </summary>
public class PosTenantSettingsClient : BaseSdkClient, IPosTenantSettingsClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/settings";

    public PosTenantSettingsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PosTenantSettingDto>> GetSettingsAsync(CancellationToken cancellationToken = default)
    {
        // A null response body is handed on as is, unlike the device and sync clients, which throw
        // on null.
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<PosTenantSettingDto>(BaseUrl, cancellationToken: cancellationToken));
    }

    public Task<Result<PosTenantSettingDto>> UpdateSettingsAsync(UpdatePosTenantSettingRequest request, CancellationToken cancellationToken = default)
    {
        // The PUT response, deserialized as PosTenantSettingDto, becomes the Result value.
        return ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdatePosTenantSettingRequest, PosTenantSettingDto>(BaseUrl, request, cancellationToken));
    }
}
