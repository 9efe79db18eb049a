namespace WelbeRa.Shared.Models.TenantSettings;

/// <summary>
/// Input for creating a tenant's settings.
/// </summary>
public class CreateTenantSettingsRequest
{
}
