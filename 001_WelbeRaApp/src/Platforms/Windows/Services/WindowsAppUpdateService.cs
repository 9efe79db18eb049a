using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Velopack;

namespace WelbeRa.App.Platforms.Windows.Services;

/// <summary>
/// Self-update through Velopack from the feed named by the setting <c>Updates:FeedUrl</c>. Supported
/// only when the app was installed by Velopack and a feed is set; otherwise every call reports
/// NotSupported. One check or download runs at a time; a download leaves the update pending until
/// <see cref="ApplyUpdatesAndRestartAsync"/>.
/// </summary>
public class WindowsAppUpdateService : IAppUpdateService
{
    private const string FeedUrlKey = "Updates:FeedUrl";

    private readonly UpdateManager? _manager;
    private readonly ILogger<WindowsAppUpdateService> _logger;
    private readonly SemaphoreSlim _busy = new(1, 1);

    /// <summary>
    /// The newest update found by the last check, downloaded by the next download.
    /// </summary>
    private UpdateInfo? _available;

    public WindowsAppUpdateService(IConfiguration configuration, ILogger<WindowsAppUpdateService> logger)
    {
        _logger = logger;
        var feedUrl = configuration[FeedUrlKey];
        if (string.IsNullOrWhiteSpace(feedUrl))
            return;

        try
        {
            var manager = new UpdateManager(feedUrl);
            if (manager.IsInstalled)
            {
                _manager = manager;
                // An update downloaded in an earlier run is offered from the start.
                PendingVersion = manager.UpdatePendingRestart?.Version.ToString();
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Self-update unavailable for feed {FeedUrl}", feedUrl);
        }
    }

    public bool IsSupported => _manager != null;

    /// <summary>
    /// Velopack's version once installed by it; before that, the app assembly's own version.
    /// </summary>
    public string? CurrentVersion => _manager?.CurrentVersion?.ToString() ?? GetType().Assembly.GetName().Version?.ToString();

    public string? PendingVersion { get; private set; }

    public event Action? PendingUpdateChanged;

    public async Task<UpdateCheckResult> CheckForUpdateAsync(CancellationToken cancellationToken = default)
    {
        if (_manager == null)
            return UpdateCheckResult.NotSupported;
        if (!_busy.Wait(0))
            return UpdateCheckResult.AlreadyRunning;

        try
        {
            _available = await _manager.CheckForUpdatesAsync().WaitAsync(cancellationToken);
            return _available == null
                ? UpdateCheckResult.UpToDate
                : UpdateCheckResult.Available(_available.TargetFullRelease.Version.ToString());
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _logger.LogWarning(ex, "Update check failed");
            return UpdateCheckResult.Fail(ex.Message);
        }
        finally
        {
            _busy.Release();
        }
    }

    public async Task<UpdateDownloadResult> DownloadUpdateAsync(
        IProgress<int>? progress = null,
        CancellationToken cancellationToken = default)
    {
        if (_manager == null)
            return UpdateDownloadResult.NotSupported;
        if (!_busy.Wait(0))
            return UpdateDownloadResult.AlreadyRunning;

        try
        {
            var update = _available ?? await _manager.CheckForUpdatesAsync().WaitAsync(cancellationToken);
            if (update == null)
                return UpdateDownloadResult.NothingToDownload;

            await _manager.DownloadUpdatesAsync(update, percent => progress?.Report(Math.Clamp(percent, 0, 100)), cancellationToken);
            _available = null;
            PendingVersion = update.TargetFullRelease.Version.ToString();
            PendingUpdateChanged?.Invoke();
            return UpdateDownloadResult.Downloaded(PendingVersion);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _logger.LogWarning(ex, "Update download failed");
            return UpdateDownloadResult.Fail(ex.Message);
        }
        finally
        {
            _busy.Release();
        }
    }

    /// <summary>
    /// Exits the process, applies the pending update and starts the new version; does nothing when
    /// no update is pending.
    /// </summary>
    public Task ApplyUpdatesAndRestartAsync(CancellationToken cancellationToken = default)
    {
        var pending = _manager?.UpdatePendingRestart;
        if (pending != null)
            _manager!.ApplyUpdatesAndRestart(pending);
        return Task.CompletedTask;
    }
}
