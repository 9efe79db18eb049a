using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Settings;

namespace WelbeRa.Sdk.Interfaces.CRM;

/// <summary>
/// Client interface for CRM settings operations.
/// </summary>
public interface ICrmSettingsClient
{
    /// <summary>
    /// Gets CRM settings for the current tenant.
    /// </summary>
    Task<Result<CrmSettingsDto>> GetAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates CRM settings.
    /// </summary>
    Task<Result<CrmSettingsDto>> UpdateAsync(UpdateCrmSettingsRequest request, CancellationToken cancellationToken = default);
}
