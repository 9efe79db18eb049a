/*
 * Groups read models for cash drawers: the full record with assignment, open and close audit and
 * amounts, a trimmed list row, a per-denomination count line, and a session summary with
 * transaction totals. Amounts and Variance are carried as stored values; only DenominationCountDto
 * computes anything.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class CashDrawerDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = default!;
    public string? RegisterId { get; set; }
    public string? Description { get; set; }
    public CashDrawerStatus Status { get; set; }
    public Guid? AssignedEmployeeId { get; set; }
    public string? AssignedEmployeeName { get; set; }
    public DateTime? OpenedAt { get; set; }
    public DateTime? ClosedAt { get; set; }
    public Guid? OpenedBy { get; set; }
    public string? OpenedByName { get; set; }
    public Guid? ClosedBy { get; set; }
    public string? ClosedByName { get; set; }
    public decimal StartingAmount { get; set; }
    public decimal ExpectedAmount { get; set; }
    public decimal ActualAmount { get; set; }
    public decimal Variance { get; set; }
    public string? Notes { get; set; }
    public string? ClosingNotes { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime? LastModifiedOn { get; set; }
}

/// <summary>
/// List row that drops the description, close details and actual amount, keeping what a drawer
/// overview shows.
/// </summary>
public class CashDrawerListDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = default!;
    public string? RegisterId { get; set; }
    public CashDrawerStatus Status { get; set; }
    public string? AssignedEmployeeName { get; set; }
    public DateTime? OpenedAt { get; set; }
    public decimal StartingAmount { get; set; }
    public decimal ExpectedAmount { get; set; }
    public decimal Variance { get; set; }
}

/// <summary>
/// One denomination's count; Total multiplies on each read, so 5 notes of 20 give 100 and a zero
/// count gives 0.
/// </summary>
public class DenominationCountDto
{
    public Guid DenominationId { get; set; }
    public string DenominationName { get; set; } = default!;
    public decimal DenominationValue { get; set; }
    public int Count { get; set; }
    public decimal Total => DenominationValue * Count;
}

/// <summary>
/// Per-session summary that adds the transaction count and cash in and out totals to the drawer
/// amounts.
/// </summary>
public class CashDrawerSummaryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = default!;
    public string? RegisterId { get; set; }
    public string? AssignedEmployeeName { get; set; }
    public DateTime? OpenedAt { get; set; }
    public DateTime? ClosedAt { get; set; }
    public decimal StartingAmount { get; set; }
    public decimal ExpectedAmount { get; set; }
    public decimal ActualAmount { get; set; }
    public decimal Variance { get; set; }
    public int TransactionCount { get; set; }
    public decimal TotalCashIn { get; set; }
    public decimal TotalCashOut { get; set; }
}
