namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// Request to physically merge multiple tables into one.
/// The primary table remains.
/// </summary>
public class MergeTablesRequest
{
    public Guid PrimaryTableId { get; set; }
    /// <summary>
    /// These tables are merged into PrimaryTableId; repeating the primary or a duplicate id here is
    /// left to the server.
    /// </summary>
    public List<Guid> TableIdsToMerge { get; set; } = [];
}
