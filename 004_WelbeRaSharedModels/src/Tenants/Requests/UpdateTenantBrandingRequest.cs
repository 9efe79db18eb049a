namespace WelbeRa.Shared.Models.Tenants.Requests;

/// <summary>
/// Carries a tenant's branding update: an optional custom domain, logo and banner URLs, a primary
/// colour and a dark-mode flag.
/// </summary>
public class UpdateTenantBrandingRequest
{
    public string? CustomDomain { get; set; }
    public string? LogoUrl { get; set; }
    public string? BannerUrl { get; set; }
    public string? PrimaryColor { get; set; }
    public bool DarkMode { get; set; }
}
