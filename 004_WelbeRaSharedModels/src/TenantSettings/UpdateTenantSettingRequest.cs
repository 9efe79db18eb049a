namespace WelbeRa.Shared.Models.TenantSettings;

/// <summary>
/// Changes to a tenant's settings.
/// </summary>
public class UpdateTenantSettingRequest
{
    public string? TenantId { get; set; }
}
