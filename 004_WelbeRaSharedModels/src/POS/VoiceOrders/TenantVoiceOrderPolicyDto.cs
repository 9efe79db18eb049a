namespace WelbeRa.Shared.Models.POS.VoiceOrders;

/// <summary>
/// Whether a tenant may use cloud voice order drafting and how much of it they have used.
/// </summary>
public class TenantVoiceOrderPolicyDto
{
    /// <summary>
    /// The tenant's own string identifier, the same form as SupportSessionDto.TenantId rather than
    /// a Guid.
    /// </summary>
    public string TenantId { get; set; }

    /// <summary>Platform master switch: when false, drafting is refused regardless of limits.</summary>
    public bool IsEnabled { get; set; }

    /// <summary>Maximum drafts per day. Null or 0 means unlimited.</summary>
    public int? DailyLimit { get; set; }

    /// <summary>Maximum drafts per month. Null or 0 means unlimited.</summary>
    public int? MonthlyLimit { get; set; }

    /// <summary>Drafts used so far today (UTC day).</summary>
    public int UsedToday { get; set; }

    /// <summary>Drafts used so far this month (UTC month).</summary>
    public int UsedThisMonth { get; set; }

    /// <summary>False when the server has no drafting key configured; no limit can help until it does.</summary>
    public bool ServerConfigured { get; set; }
}
