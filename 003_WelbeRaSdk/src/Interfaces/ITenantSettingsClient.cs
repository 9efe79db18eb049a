using  WelbeRa.Shared.Models.Common;
using  WelbeRa.Shared.Models.TenantSettings;

namespace WelbeRa.Sdk.Interfaces;

/// <summary>
/// Client interface for tenant settings management operations.
/// </summary>
public interface ITenantSettingsClient
{
    /// <summary>
    /// Gets tenant settings for the specified tenant.
    /// </summary>
    /// <param name="tenantId">The tenant identifier.</param>
    /// <returns>Result containing the tenant settings.</returns>
    Task<Result<TenantSettingsDto>> GetTenantSettingsAsync(string tenantId);

    /// <summary>
    /// Creates new tenant settings.
    /// </summary>
    /// <param name="request">Settings creation data.</param>
    /// <returns>Result indicating success or failure.</returns>
    Task<Result<bool>> CreateTenantSettingsAsync(CreateTenantSettingsRequest request);

    /// <summary>
    /// Updates existing tenant settings.
    /// </summary>
    /// <param name="tenantId">The tenant identifier.</param>
    /// <param name="request">Settings update data.</param>
    /// <returns>Result indicating success or failure.</returns>
    Task<Result<bool>> UpdateTenantSettingsAsync(string tenantId, UpdateTenantSettingRequest request);

}
