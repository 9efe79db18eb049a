namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Supplies the device's currently active till to the offline read path.
/// </summary>
public interface IOfflineTillSource
{
    /// <summary>
    /// The currently active till, or <c>null</c> when there is none.
    /// </summary>
    Task<OfflineTill> GetAsync();
}
