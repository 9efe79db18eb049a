using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// API client interface for Branch POS Settings management operations.
/// </summary>
public interface IBranchPosSettingsClient
{
    /// <summary>
    /// Gets KDS settings for a branch.
    /// </summary>
    Task<Result<KdsSettingsDto>> GetKdsSettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates KDS settings for a branch.
    /// </summary>
    Task<Result<KdsSettingsDto>> UpdateKdsSettingsAsync(
        Guid branchId,
        UpdateKdsSettingsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets delivery assignment settings for a branch.
    /// </summary>
    Task<Result<BranchDeliverySettingsDto>> GetDeliverySettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates delivery assignment settings for a branch.
    /// </summary>
    Task<Result<BranchDeliverySettingsDto>> UpdateDeliverySettingsAsync(
        Guid branchId,
        UpdateBranchDeliverySettingsRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets drawer float settings for a branch.
    /// </summary>
    Task<Result<DrawerFloatConfigDto>> GetDrawerFloatConfigAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates drawer float settings for a branch.
    /// </summary>
    Task<Result<DrawerFloatConfigDto>> UpdateDrawerFloatConfigAsync(
        Guid branchId,
        UpdateDrawerFloatRequest request,
        CancellationToken cancellationToken = default);
}
