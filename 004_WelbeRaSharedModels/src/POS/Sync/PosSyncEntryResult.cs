using System;
using System.Collections.Generic;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Sync;

/// <summary>
/// Per-order outcome of an offline batch replay. <see cref="Flags"/> drive
/// the offline-reconciliation UI; <see cref="Outcome"/> drives the
/// silverhand-side status update for the queued row. Price-difference data
/// is broken out separately so the UI can render it without inspecting strings.
/// </summary>
public class PosSyncEntryResult
{
    /// <summary>
    /// Identifies which queued offline entry this result answers, so the outcome can be matched
    /// back to its row.
    /// </summary>
    public Guid EntryId { get; set; }
    public PosSyncEntryOutcome Outcome { get; set; }
    /// <summary>
    /// Machine-readable code kept apart from Message, so callers can branch on it without parsing
    /// display text.
    /// </summary>
    public string ErrorCode { get; set; }
    public string Message { get; set; }

    /// <summary>Bitfield of offline-order flags.</summary>
    public OfflineOrderFlags Flags { get; set; }

    /// <summary>Per-item price differences.</summary>
    public List<PosSyncPriceDifference> Differences { get; set; } = [];
}

/// <summary>
/// One line in the price-difference list a manager sees during offline
/// reconciliation. <see cref="Kind"/> distinguishes food items from modifiers;
/// <see cref="ItemId"/> is the cloud-catalog id and <see cref="Name"/> is the
/// display name.
/// </summary>
public class PosSyncPriceDifference
{
    public Guid ItemId { get; set; }
    public string Kind { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Charged is the price recorded offline and Current is the catalog price at replay; a row
    /// differs when the two are unequal.
    /// </summary>
    public decimal Charged { get; set; }
    public decimal Current { get; set; }
}
