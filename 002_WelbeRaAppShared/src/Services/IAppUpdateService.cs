namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Result of an update-availability check.
/// </summary>
public enum UpdateStatus
{
    /// <summary>The installed build is already the latest published version.</summary>
    UpToDate,

    /// <summary>A version newer than the installed one is available.</summary>
    UpdateAvailable,

    /// <summary>Self-update is unavailable in this process.</summary>
    NotSupported,

    /// <summary>An update check or download is already in progress.</summary>
    AlreadyRunning,

    /// <summary>The check could not be completed.</summary>
    Failed,
}

/// <summary>
/// Result of an update download attempt.
/// </summary>
public enum DownloadStatus
{
    /// <summary>An update was downloaded and is pending a restart.</summary>
    Downloaded,

    /// <summary>There was nothing newer to download.</summary>
    NothingToDownload,

    /// <summary>Self-update is unavailable in this process.</summary>
    NotSupported,

    /// <summary>An update check or download is already in progress.</summary>
    AlreadyRunning,

    /// <summary>The download could not be completed.</summary>
    Failed,
}

/// <summary>
/// Checking, downloading and applying are separate steps. A download leaves PendingVersion set, and
/// the update takes effect only after ApplyUpdatesAndRestartAsync. While self-update is
/// unsupported, checks and downloads report NotSupported rather than throwing, and CurrentVersion
/// is null. Only one check or download runs at a time; a concurrent call reports AlreadyRunning.
/// PendingUpdateChanged carries no data, so subscribers must read PendingVersion again when it
/// fires.
/// </summary>
public interface IAppUpdateService
{
    /// <summary>Whether self-update can run in this process.</summary>
    bool IsSupported { get; }

    /// <summary>The running app's version, or <see langword="null"/> when unsupported.</summary>
    string? CurrentVersion { get; }

    /// <summary>
    /// The version of an update already downloaded and waiting for a restart,
    /// or <see langword="null"/> when none is pending.
    /// </summary>
    string? PendingVersion { get; }

    /// <summary>
    /// Raised when the pending-update state changes.
    /// </summary>
    event Action PendingUpdateChanged;

    /// <summary>
    /// Checks whether an update is available.
    /// </summary>
    Task<UpdateCheckResult> CheckForUpdateAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Downloads an available update so it can be applied on the next restart.
    /// Reports 0–100 progress.
    /// </summary>
    Task<UpdateDownloadResult> DownloadUpdateAsync(
        IProgress<int>? progress = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Applies the pending update and restarts the app.
    /// </summary>
    Task ApplyUpdatesAndRestartAsync(CancellationToken cancellationToken = default);
}
