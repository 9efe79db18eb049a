using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Each call reads a Result envelope from the server and returns that envelope; the base
/// wrapper's fresh Result is returned only when the call itself does not complete.
/// </summary>
public class BranchPosSettingsClient : BaseSdkClient, IBranchPosSettingsClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/branch-settings";

    public BranchPosSettingsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// The server's Result is returned as is, so a failure flag or message in that envelope is
    /// passed on; the base wrapper's Result stands in only when the call throws.
    /// </summary>
    private async Task<Result<T>> ServerEnvelope<T>(Func<Task<Result<T>?>> call)
    {
        Result<T>? serverResult = null;
        var wrapped = await ExecuteApiCall(async () =>
        {
            serverResult = await call();
            // The null-forgiving operators only silence the compiler. If the envelope has no data,
            // null is handed to the wrapper.
            return serverResult!.Data!;
        });
        return serverResult ?? wrapped;
    }

    public async Task<Result<KdsSettingsDto>> GetKdsSettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.GetAsync<Result<KdsSettingsDto>>(
            $"{BaseUrl}/{branchId}/kds",
            null,
            cancellationToken));
    }

    /// <summary>
    /// The update is a PUT, so the request body stands for the full KDS settings of the branch.
    /// </summary>
    public async Task<Result<KdsSettingsDto>> UpdateKdsSettingsAsync(
        Guid branchId,
        UpdateKdsSettingsRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.PutAsync<UpdateKdsSettingsRequest, Result<KdsSettingsDto>>(
            $"{BaseUrl}/{branchId}/kds",
            request,
            cancellationToken));
    }

    public async Task<Result<BranchDeliverySettingsDto>> GetDeliverySettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.GetAsync<Result<BranchDeliverySettingsDto>>(
            $"{BaseUrl}/{branchId}/delivery",
            null,
            cancellationToken));
    }

    /// <summary>
    /// The delivery settings follow the same pattern as KDS, with the same branch path and the
    /// suffix changed.
    /// </summary>
    public async Task<Result<BranchDeliverySettingsDto>> UpdateDeliverySettingsAsync(
        Guid branchId,
        UpdateBranchDeliverySettingsRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.PutAsync<UpdateBranchDeliverySettingsRequest, Result<BranchDeliverySettingsDto>>(
            $"{BaseUrl}/{branchId}/delivery",
            request,
            cancellationToken));
    }

    public async Task<Result<DrawerFloatConfigDto>> GetDrawerFloatConfigAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.GetAsync<Result<DrawerFloatConfigDto>>(
            $"{BaseUrl}/{branchId}/drawer-float",
            null,
            cancellationToken));
    }

    /// <summary>
    /// The drawer float update also returns the server envelope, so it behaves the same way when
    /// the server fails.
    /// </summary>
    public async Task<Result<DrawerFloatConfigDto>> UpdateDrawerFloatConfigAsync(
        Guid branchId,
        UpdateDrawerFloatRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ServerEnvelope(() => _apiClient.PutAsync<UpdateDrawerFloatRequest, Result<DrawerFloatConfigDto>>(
            $"{BaseUrl}/{branchId}/drawer-float",
            request,
            cancellationToken));
    }
}
