/*
 * Reads and updates the tenant-level POS settings. Neither call takes a tenant, branch or record
 * id.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPosTenantSettingsClient
{
    Task<Result<PosTenantSettingDto>> GetSettingsAsync(CancellationToken cancellationToken = default);
    Task<Result<PosTenantSettingDto>> UpdateSettingsAsync(UpdatePosTenantSettingRequest request, CancellationToken cancellationToken = default);
}
