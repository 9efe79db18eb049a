/*
 * Result records for checking for and downloading an app update, each pairing a status with an
 * optional version or error message. Statuses that carry no data use shared static instances, and
 * the factories fill only the field their status needs.
 */
namespace WelbeRa.App.Shared.Services;

public sealed record UpdateCheckResult(
    UpdateStatus Status,
    string? AvailableVersion = null,
    string? Error = null)
{
    public static readonly UpdateCheckResult UpToDate = new(UpdateStatus.UpToDate);
    public static readonly UpdateCheckResult NotSupported = new(UpdateStatus.NotSupported);
    public static readonly UpdateCheckResult AlreadyRunning = new(UpdateStatus.AlreadyRunning);
    public static UpdateCheckResult Available(string version) => new(UpdateStatus.UpdateAvailable, version);
    /// <summary>
    /// The named argument skips the version parameter, so a failure carries an error and a null
    /// version.
    /// </summary>
    public static UpdateCheckResult Fail(string error) => new(UpdateStatus.Failed, Error: error);
}

public sealed record UpdateDownloadResult(
    DownloadStatus Status,
    string? Version = null,
    string? Error = null)
{
    public static readonly UpdateDownloadResult NothingToDownload = new(DownloadStatus.NothingToDownload);
    public static readonly UpdateDownloadResult NotSupported = new(DownloadStatus.NotSupported);
    public static readonly UpdateDownloadResult AlreadyRunning = new(DownloadStatus.AlreadyRunning);
    public static UpdateDownloadResult Downloaded(string version) => new(DownloadStatus.Downloaded, version);
    public static UpdateDownloadResult Fail(string error) => new(DownloadStatus.Failed, Error: error);
}
