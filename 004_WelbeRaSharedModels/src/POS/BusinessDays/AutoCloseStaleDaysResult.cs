using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.BusinessDays;

/// <summary>
/// How the outcome of an auto-close of stale business days should be surfaced to the operator at open.
/// </summary>
public class AutoCloseStaleDaysResult
{
    /// <summary>
    /// The outcome the operator sees. When it is NothingStale, StaleDaysRemainOpen is always false
    /// whatever the counts say.
    /// </summary>
    public StaleAutoCloseOutcome Outcome { get; set; }

    /// <summary>How many stale days were actually closed.</summary>
    public int ClosedCount { get; set; }

    /// <summary>How many stale days were found before this run.</summary>
    public int StaleCount { get; set; }

    /// <summary>
    /// Starts empty, not null, so clients can show it without a null check.
    /// </summary>
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// <see langword="true"/> when one or more stale days could not be closed (e.g. an unresolved cash
    /// discrepancy) and still need manual attention before a new day can proceed.
    /// </summary>
    public bool StaleDaysRemainOpen => StaleCount > ClosedCount && Outcome != StaleAutoCloseOutcome.NothingStale;
}
