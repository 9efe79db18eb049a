namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// A value taken from the POS device's stored copy — what the till could read,
/// not necessarily what the server holds right now.
/// </summary>
/// <param name="Value">What was stored.</param>
/// <param name="ConfirmedAt">When it was saved after the server answered for it, in UTC.</param>
/// <param name="IsLive"><c>true</c> when this came from the server answering just
/// now; <c>false</c> when this is the stored copy, so the caller can say so rather
/// than presenting it as current.</param>
/// <param name="Version">The server's version of it, when it has one.</param>
public sealed record Stored<T>(
    T Value,
    DateTime ConfirmedAt,
    bool IsLive,
    DateTime? Version = null);
