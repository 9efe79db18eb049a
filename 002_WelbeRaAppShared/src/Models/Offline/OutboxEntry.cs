using WelbeRa.Shared.Contracts.Enums.POS;
using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// One pending push, delivered in the order the cashier made them.
/// </summary>
[Table("OutboxEntries")]
public class OutboxEntry
{
    /// <summary>Insertion order — the delivery order.</summary>
    [PrimaryKey, AutoIncrement]
    public int Seq { get; set; }

    /// <summary>Stable dedupe key sent with the request; prevents double-application on retry.</summary>
    [Indexed(Unique = true)]
    public Guid EntryId { get; set; }

    public PosSyncEntryKind Kind { get; set; }

    /// <summary>
    /// Indexed so that all entries for one order can be found quickly.
    /// </summary>
    [Indexed]
    public Guid OrderId { get; set; }

    public string OrderNumber { get; set; } = string.Empty;

    [Indexed]
    public OutboxStatus Status { get; set; }

    /// <summary>
    /// Counts delivery tries. ErrorCode and LastError keep the outcome of the most recent failure.
    /// </summary>
    public int Attempts { get; set; }

    public string? ErrorCode { get; set; }

    public string? LastError { get; set; }

    /// <summary>A <see cref="PosSyncEntryFlags"/> value.</summary>
    public int Flags { get; set; }

    /// <summary>
    /// The payload to send. The other columns hold only what is needed to queue and track the
    /// entry.
    /// </summary>
    public string EntryJson { get; set; } = string.Empty;

    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Null while the entry is Pending.
    /// </summary>
    public DateTime? CompletedAt { get; set; }
}
