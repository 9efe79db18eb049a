/*
 * Shift data shapes: a full shift record with sales, tip, void and discount totals; a create
 * request; close and notes requests; and a request for clocking an employee in on their behalf.
 * The record keeps both the employee and the user who clocked them in, so the two can differ.
 */
using System;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Shifts;

/// <summary>
/// Operator-on-behalf clock-in request. The caller is a manager / super admin
/// filling out data-entry for a staffer.
/// </summary>
public class ClockInOnBehalfRequest
{
    public Guid BranchId { get; set; }
    public Guid EmployeeId { get; set; }
    public string? Notes { get; set; }
}

public class ShiftDto
{
    public Guid Id { get; set; }
    public string ShiftNumber { get; set; }
    public Guid BranchId { get; set; }
    public Guid BusinessDayId { get; set; }
    public Guid EmployeeId { get; set; }
    public string? EmployeeName { get; set; }
    /// <summary>
    /// Nullable and separate from EmployeeId, so the clock-in user can be someone other than the
    /// staffer who owns the shift.
    /// </summary>
    public Guid? ClockedInByUserId { get; set; }
    public string? ClockedInByName { get; set; }
    public Guid? CashDrawerId { get; set; }
    public string? CashDrawerName { get; set; }
    public ShiftStatus Status { get; set; }
    public DateTime StartedAt { get; set; }
    public DateTime? EndedAt { get; set; }
    public DateTime? ScheduledStart { get; set; }
    public DateTime? ScheduledEnd { get; set; }
    /// <summary>
    /// Holds a single break start time next to the TotalBreakMinutes total; there is no list of
    /// individual breaks.
    /// </summary>
    public DateTime? BreakStartedAt { get; set; }
    public int TotalBreakMinutes { get; set; }
    public decimal TotalSales { get; set; }
    public decimal TotalTips { get; set; }
    public int OrderCount { get; set; }
    public int VoidCount { get; set; }
    public decimal VoidAmount { get; set; }
    public int DiscountCount { get; set; }
    public decimal DiscountAmount { get; set; }
    public string? Notes { get; set; }
    public string? CloseNotes { get; set; }
    public string? TerminalId { get; set; }
    /// <summary>
    /// A double, unlike the decimal money totals. Nothing here computes it from StartedAt, EndedAt
    /// and the break minutes.
    /// </summary>
    public double WorkedHours { get; set; }
}

public class CreateShiftDto
{
    public Guid BranchId { get; set; }
    public Guid EmployeeId { get; set; }
    /// <summary>
    /// Optional, so a shift can be created without a cash drawer.
    /// </summary>
    public Guid? CashDrawerId { get; set; }
    public DateTime? ScheduledStart { get; set; }
    public DateTime? ScheduledEnd { get; set; }
    public string? TerminalId { get; set; }
    public string? Notes { get; set; }
}

public class CloseShiftDto
{
    public string? CloseNotes { get; set; }
}

public class UpdateShiftNotesDto
{
    public string? Notes { get; set; }
}
