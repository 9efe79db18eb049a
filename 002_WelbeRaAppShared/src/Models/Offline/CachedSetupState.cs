using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// The last opening/shift/drawer setup confirmed for a branch — kept so
/// the staff flow can render offline when it cannot reach the server.
/// Keyed by branch id, so only one setup is ever cached per branch:
/// confirming a new setup overwrites the previous one.
/// </summary>
[Table("CachedSetupStates")]
public class CachedSetupState
{
    /// <summary>
    /// The branch id is the primary key, so saving a setup for a branch replaces the earlier row
    /// instead of adding a second one.
    /// </summary>
    [PrimaryKey]
    public Guid BranchId { get; set; }

    public Guid BusinessDayId { get; set; }

    public string DayNumber { get; set; } = string.Empty;

    public DateTime BusinessDate { get; set; }

    public DateTime DayOpenedAt { get; set; }

    /// <summary>
    /// When this is false, the drawer fields below may be null.
    /// </summary>
    public bool DrawerRequired { get; set; }

    public Guid? DrawerId { get; set; }

    public string? DrawerName { get; set; }

    public decimal? DrawerBalance { get; set; }

    /// <summary>
    /// The shift fields are all nullable, so a cached setup can describe an open day with no shift
    /// started.
    /// </summary>
    public Guid? ShiftUserId { get; set; }

    public Guid? ShiftId { get; set; }

    public string? ShiftNumber { get; set; }

    public DateTime? ShiftStartedAt { get; set; }

    /// <summary>
    /// When this device last confirmed the setup. It is a local time, unlike the server-issued day
    /// and shift timestamps.
    /// </summary>
    public DateTime ConfirmedAt { get; set; }
}
