namespace WelbeRa.Shared.Models.SupportSessions;

/// <summary>
/// A record of support staff opening a session into a tenant. Support sessions
/// are audited on both databases, so every opening and every change left behind
/// names this session.
/// </summary>
public class SupportSessionDto
{
    /// <summary>
    /// Every audited change made under this session carries this id, so it must never be reused.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>Tenant the session is open in (the tenant's own identifier).</summary>
    public string TenantId { get; set; } = string.Empty;

    /// <summary>Support staff member who opened it.</summary>
    public Guid StaffUserId { get; set; }

    /// <summary>Staff display name (copied onto the session so audits and lists
    /// do not need a second query).</summary>
    public string StaffName { get; set; } = string.Empty;

    /// <summary>Why support access was opened, written by the staff member.</summary>
    public string Reason { get; set; } = string.Empty;

    /// <summary>
    /// Whether this session may change anything. A read-only session is the safe
    /// default for investigation.
    /// </summary>
    public bool AllowChanges { get; set; }

    /// <summary>
    /// With ExpiresOn this bounds the access window; a session counts as active only while EndedOn
    /// is null and now is before ExpiresOn.
    /// </summary>
    public DateTime StartedOn { get; set; }

    /// <summary>After this the session is no longer valid, even if never closed.</summary>
    public DateTime ExpiresOn { get; set; }

    /// <summary>Set when the session is closed. Null means still active.</summary>
    public DateTime? EndedOn { get; set; }

    /// <summary>Count of audited changes made during the session.</summary>
    public int ChangeCount { get; set; }
}
