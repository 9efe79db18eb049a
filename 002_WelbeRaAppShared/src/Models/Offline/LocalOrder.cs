using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// An order created/edited on this device. Stored as a JSON snapshot plus
/// the few columns needed to number, query and order the rows. This is the
/// order's current state.
/// </summary>
[Table("LocalOrders")]
public class LocalOrder
{
    /// <summary>Local == server id: sync sends the same Guid, so no mapping table.</summary>
    [PrimaryKey]
    public Guid OrderId { get; set; }

    /// <summary>
    /// Indexed because orders are looked up per branch.
    /// </summary>
    [Indexed]
    public Guid BranchId { get; set; }

    public Guid BusinessDayId { get; set; }

    public string OrderNumber { get; set; } = string.Empty;

    /// <summary>
    /// The numeric position behind OrderNumber, stored separately so rows can be ordered without
    /// parsing the text number.
    /// </summary>
    public int Sequence { get; set; }

    /// <summary>Whether the order was created offline.</summary>
    public bool CreatedOffline { get; set; }

    /// <summary>
    /// Null for orders not tied to a table.
    /// </summary>
    public Guid? TableId { get; set; }

    public DateTime CreatedAt { get; set; }

    public DateTime UpdatedAt { get; set; }

    /// <summary>The order serialized as JSON.</summary>
    public string OrderJson { get; set; } = string.Empty;
}
