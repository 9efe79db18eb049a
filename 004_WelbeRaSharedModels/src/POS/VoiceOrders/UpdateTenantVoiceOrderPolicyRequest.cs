namespace WelbeRa.Shared.Models.POS.VoiceOrders;

/// <summary>
/// Sets limits only; the usage counters and ServerConfigured are server-owned and absent here.
/// </summary>
public class UpdateTenantVoiceOrderPolicyRequest
{
    /// <summary>Platform master switch for this tenant.</summary>
    public bool IsEnabled { get; set; }

    /// <summary>Maximum drafts per day. Null or 0 means unlimited.</summary>
    public int? DailyLimit { get; set; }

    /// <summary>Maximum drafts per month. Null or 0 means unlimited.</summary>
    public int? MonthlyLimit { get; set; }
}
