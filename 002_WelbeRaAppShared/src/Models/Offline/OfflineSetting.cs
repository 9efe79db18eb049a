using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// One setting/state row of the device, stored as text under a key from
/// <see cref="OfflineSettingKeys"/>.
/// </summary>
[Table("OfflineSettings")]
public class OfflineSetting
{
    [PrimaryKey]
    public string Key { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;
}
