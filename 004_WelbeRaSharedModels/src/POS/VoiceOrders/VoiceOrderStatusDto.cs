namespace WelbeRa.Shared.Models.POS.VoiceOrders;

/// <summary>
/// Whether voice drafting is available and what remains of its allowance, returned
/// without the caller having to attempt a draft to find out.
/// </summary>
public class VoiceOrderStatusDto
{
    /// <summary>
    /// False whenever drafting would be refused, whether by the master switch or the server lacking
    /// a key.
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>Drafts left today, or null when there is no daily limit.</summary>
    public int? DailyRemaining { get; set; }

    /// <summary>Drafts left this month, or null when there is no monthly limit.</summary>
    public int? MonthlyRemaining { get; set; }
}
