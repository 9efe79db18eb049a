using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Each call reads a Result envelope from the server and returns only its Data, which the base
/// wrapper wraps again in a fresh Result.
/// </summary>
public class BranchPosSettingsClient : BaseSdkClient, IBranchPosSettingsClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/branch-settings";

    public BranchPosSettingsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<KdsSettingsDto>> GetKdsSettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        // Only Data is read from the server's Result, so a failure flag or message in that
        // envelope is not passed on.
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.GetAsync<Result<KdsSettingsDto>>(
                $"{BaseUrl}/{branchId}/kds",
                null,
                cancellationToken);
            // The null-forgiving operator only silences the compiler. If the envelope has no data,
            // null is handed to the wrapper.
            return result.Data!;
        });
    }

    /// <summary>
    /// The update is a PUT, so the request body stands for the full KDS settings of the branch.
    /// </summary>
    public async Task<Result<KdsSettingsDto>> UpdateKdsSettingsAsync(
        Guid branchId,
        UpdateKdsSettingsRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.PutAsync<UpdateKdsSettingsRequest, Result<KdsSettingsDto>>(
                $"{BaseUrl}/{branchId}/kds",
                request,
                cancellationToken);
            return result.Data!;
        });
    }

    public async Task<Result<BranchDeliverySettingsDto>> GetDeliverySettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.GetAsync<Result<BranchDeliverySettingsDto>>(
                $"{BaseUrl}/{branchId}/delivery",
                null,
                cancellationToken);
            return result.Data!;
        });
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
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.PutAsync<UpdateBranchDeliverySettingsRequest, Result<BranchDeliverySettingsDto>>(
                $"{BaseUrl}/{branchId}/delivery",
                request,
                cancellationToken);
            return result.Data!;
        });
    }

    public async Task<Result<DrawerFloatConfigDto>> GetDrawerFloatConfigAsync(
        Guid branchId,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.GetAsync<Result<DrawerFloatConfigDto>>(
                $"{BaseUrl}/{branchId}/drawer-float",
                null,
                cancellationToken);
            return result.Data!;
        });
    }

    /// <summary>
    /// The drawer float update also unwraps the server envelope, so it behaves the same way when
    /// the server fails.
    /// </summary>
    public async Task<Result<DrawerFloatConfigDto>> UpdateDrawerFloatConfigAsync(
        Guid branchId,
        UpdateDrawerFloatRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var result = await _apiClient.PutAsync<UpdateDrawerFloatRequest, Result<DrawerFloatConfigDto>>(
                $"{BaseUrl}/{branchId}/drawer-float",
                request,
                cancellationToken);
            return result.Data!;
        });
    }
}
