using System.Reflection;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Update service used when the app is not running on a platform that
/// supports runtime-driven updates. Returns
/// <see cref="UpdateCheckResult.NotSupported"/> from every check so the UI
/// can suppress the indicator entirely.
/// </summary>
public sealed class NoOpAppUpdateService : IAppUpdateService
{
    /// <summary>
    /// This is false on every platform that gets this service, so callers should gate update UI on
    /// this property.
    /// </summary>
    public bool IsSupported => false;

    /// <summary>
    /// The entry assembly can be null, and so can its version, so the fallback keeps this non-null
    /// for display.
    /// </summary>
    public string CurrentVersion =>
        Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "unknown";

    public string? PendingVersion => null;

#pragma warning disable CS0067 // never raised on this platform, but the interface requires it
    /// <summary>
    /// The empty accessors drop handlers at once, so subscribing never keeps the subscriber alive.
    /// </summary>
    public event Action? PendingUpdateChanged { add { } remove { } }
#pragma warning restore CS0067

    public Task<UpdateCheckResult> CheckForUpdateAsync(CancellationToken cancellationToken = default)
        => Task.FromResult(UpdateCheckResult.NotSupported);

    public Task<UpdateDownloadResult> DownloadUpdateAsync(
        IProgress<int>? progress = null,
        CancellationToken cancellationToken = default)
        => Task.FromResult(UpdateDownloadResult.NotSupported);

    public Task ApplyUpdatesAndRestartAsync(CancellationToken cancellationToken = default)
        => Task.CompletedTask;
}
