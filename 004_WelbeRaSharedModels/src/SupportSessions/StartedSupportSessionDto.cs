using WelbeRa.Shared.Authentication;

namespace WelbeRa.Shared.Models.SupportSessions;

/// <summary>
/// The outcome of successfully starting a new support session.
/// </summary>
public class StartedSupportSessionDto
{
    /// <summary>Record of the session that was just created.</summary>
    public SupportSessionDto Session { get; set; } = new();

    /// <summary>Tenant being supported.</summary>
    public string TenantName { get; set; } = string.Empty;

    /// <summary>When support access expires for the returned credential.</summary>
    public DateTime ExpiresAt { get; set; }

    /// <summary>Backend JWT scoped to the tenant as it is. Empty if the support user has no linked tenant identity.</summary>
    public string AccessToken { get; set; } = string.Empty;

    /// <summary>Non-secret JWT claims for simulated local clients.</summary>
    public List<ClaimDto> Claims { get; set; } = new();
}
