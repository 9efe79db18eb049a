namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// Delivery state of an outbox entry.
/// </summary>
public enum OutboxStatus
{
    /// <summary>Waiting to be pushed.</summary>
    Pending = 0,

    /// <summary>Delivered.</summary>
    Done = 1,

    /// <summary>Refused by the server.</summary>
    Rejected = 2,
}
