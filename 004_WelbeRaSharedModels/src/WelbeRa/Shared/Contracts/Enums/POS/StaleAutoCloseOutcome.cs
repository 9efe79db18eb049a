namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The outcome of auto-closing stale business days.</summary>
public enum StaleAutoCloseOutcome
{
    NothingStale
}
