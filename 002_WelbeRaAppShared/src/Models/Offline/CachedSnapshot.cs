using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// A snapshot document (a day summary, a shift summary or the today view)
/// stored as the raw JSON the API returned, under a well-known key.
/// One row per key — refreshing a snapshot replaces the previous one, so
/// only the most recent copy of each is ever kept offline.
/// </summary>
[Table("CachedSnapshots")]
public class CachedSnapshot
{
    /// <summary>
    /// Callers must use the well-known keys. Two different spellings for one snapshot would give
    /// two rows.
    /// </summary>
    [PrimaryKey]
    public string Key { get; set; } = string.Empty;

    /// <summary>
    /// The JSON document as the API returned it. The literal "null" marks
    /// a negative answer the API gave rather than a failure to reach it.
    /// </summary>
    public string Json { get; set; } = "null";

    /// <summary>
    /// When the copy was stored locally. Newness between copies is judged by Version, not by this
    /// value.
    /// </summary>
    public DateTime ConfirmedAt { get; set; }

    /// <summary>
    /// The server's own timestamp for the cached document, used to tell a
    /// newer copy from one already held.
    /// </summary>
    public DateTime? Version { get; set; }
}
