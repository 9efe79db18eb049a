namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// The well-known keys for the offline setting/state rows.
/// </summary>
public static class OfflineSettingKeys
{
    /// <summary>Last successful data sync.</summary>
    public const string LastSyncTime = "LastSyncTime";

    /// <summary>The branch the device is selling on.</summary>
    public const string CurrentBranchId = "CurrentBranchId";

    /// <summary>Employee selected for offline orders.</summary>
    public const string CurrentEmployeeId = "CurrentEmployeeId";

    /// <summary>
    /// The last known position in the order-number sequence.
    /// </summary>
    public const string LastOrderNumber = "LastOrderNumber";

    /// <summary>Whether queued orders push automatically.</summary>
    public const string AutoSyncEnabled = "AutoSyncEnabled";

    /// <summary>Minutes between the periodic auto pushes.</summary>
    public const string SyncIntervalMinutes = "SyncIntervalMinutes";
}
