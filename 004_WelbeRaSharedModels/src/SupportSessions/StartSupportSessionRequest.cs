namespace WelbeRa.Shared.Models.SupportSessions;

/// <summary>
/// Asks to open a new support session into a tenant.
/// </summary>
public class StartSupportSessionRequest
{
    /// <summary>Tenant to open support access into.</summary>
    public Guid TenantId { get; set; }

    /// <summary>
    /// Why the session is being opened. Recorded for audit, so name the ticket
    /// or request rather than writing "support".
    /// </summary>
    public string Reason { get; set; } = string.Empty;

    /// <summary>
    /// Whether the session may create, change, or delete anything. False (the
    /// default) makes it view-only, which is right for investigation.
    /// </summary>
    public bool AllowChanges { get; set; }
}
