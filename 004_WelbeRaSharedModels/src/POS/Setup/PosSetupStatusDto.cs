/*
 * Setup-progress shapes for starting the point of sale. One response lists a tenant's branches.
 * The status object reports three steps (business day, shift and cash drawer), each with an open
 * flag, current ids, whether the step can be started and a blocked reason. The producer sets
 * IsReady, CurrentStep, the redirect and the message; nothing here derives readiness from the
 * three sub-statuses.
 */
using System;
using System.Collections.Generic;
using WelbeRa.Shared.Models.Common.Branches;

namespace WelbeRa.Shared.Models.POS.Setup;

public class PosSetupBranchesResponse
{
    public string? TenantId { get; set; }
    public string? TenantName { get; set; }
    /// <summary>
    /// Starts as an empty array, so an unset response gives an empty branch list rather than null.
    /// </summary>
    public IEnumerable<BranchDto> Branches { get; set; } = Array.Empty<BranchDto>();
}

public class PosSetupStatusDto
{
    /// <summary>
    /// Defaults to three, matching the three nested step objects; CurrentStep has no default and
    /// starts at 0.
    /// </summary>
    public int TotalSteps { get; set; } = 3;
    public int CurrentStep { get; set; }
    public bool IsReady { get; set; }
    /// <summary>
    /// Each step object is created up front, so readers can use its fields without a null check
    /// unless the producer replaces it with null.
    /// </summary>
    public BusinessDaySetupStatus BusinessDay { get; set; } = new();
    public ShiftSetupStatus Shift { get; set; } = new();
    public CashDrawerSetupStatus CashDrawer { get; set; } = new();
    public string? RedirectUrl { get; set; }
    public string? Message { get; set; }
    public bool IsOffline { get; set; }
}

public class BusinessDaySetupStatus
{
    public bool IsOpen { get; set; }
    public Guid? CurrentBusinessDayId { get; set; }
    public string? DayNumber { get; set; }
    public DateOnly? BusinessDate { get; set; }
    public DateTime? OpenedAt { get; set; }
    public bool CanOpen { get; set; }
    public string? BlockedReason { get; set; }
    /// <summary>
    /// Stored separately from StaleDays, so this type does not keep the flag in agreement with
    /// whether the list is empty.
    /// </summary>
    public bool HasStaleDays { get; set; }
    public List<StaleBusinessDayInfo> StaleDays { get; set; } = new();
    /// <summary>
    /// StaleAutoCloseOccurred and AutoClosedCount are independent values; a count above zero does
    /// not set the flag here.
    /// </summary>
    public bool StaleAutoCloseOccurred { get; set; }
    public int AutoClosedCount { get; set; }
}

/// <summary>
/// One open business day from a previous calendar date that needs attention.
/// Handling depends on the per-tenant
/// <see cref="WelbeRa.Shared.Contracts.Enums.POS.StaleBusinessDayPolicy"/>.
/// </summary>
public class StaleBusinessDayInfo
{
    public Guid Id { get; set; }
    public string DayNumber { get; set; }
    public DateOnly BusinessDate { get; set; }
    public DateTime OpenedAt { get; set; }
    /// <summary>
    /// Whole hours as an int; any rounding of the open duration happens where the value is filled
    /// in.
    /// </summary>
    public int HoursOpen { get; set; }
}

public class ShiftSetupStatus
{
    public bool HasActiveShift { get; set; }
    public Guid? CurrentShiftId { get; set; }
    public string? ShiftNumber { get; set; }
    public DateTime? StartedAt { get; set; }
    public bool CanClockIn { get; set; }
    public string? BlockedReason { get; set; }
}

public class CashDrawerSetupStatus
{
    public bool HasOpenDrawer { get; set; }
    public Guid? CurrentDrawerId { get; set; }
    public string? DrawerName { get; set; }
    public decimal? CurrentBalance { get; set; }
    public bool CanOpenDrawer { get; set; }
    /// <summary>
    /// Independent of HasOpenDrawer and CanOpenDrawer; the producer sets all three separately.
    /// </summary>
    public bool IsDrawerRequired { get; set; }
    public string? BlockedReason { get; set; }
    public List<AvailableCashDrawer> AvailableDrawers { get; set; } = new();
}

public class AvailableCashDrawer
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string? Location { get; set; }
}
