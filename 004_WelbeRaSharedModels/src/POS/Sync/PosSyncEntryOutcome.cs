namespace WelbeRa.Shared.Models.POS.Sync;

/// <summary>The outcome of replaying one queued offline entry, decided by the server.</summary>
public enum PosSyncEntryOutcome
{
    /// <summary>Receipt persisted — the operation took effect.</summary>
    Applied = 0,

    /// <summary>The entry's version key was already received — a safe retry; nothing re-applied.</summary>
    Duplicate = 1,

    /// <summary>The entry was malformed, unauthorised for its performer, or referenced a conflicting
    ///     order — dropping and retrying it will never succeed.</summary>
    Rejected = 2,

    /// <summary>A transient condition (the order does not exist yet — its NewOrder entry is earlier
    ///     in the tablet's queue) — retry on the next sync.</summary>
    Retry = 3
}
