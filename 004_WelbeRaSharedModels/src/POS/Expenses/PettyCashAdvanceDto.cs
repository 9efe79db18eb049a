/*
 * Describes cash handed from a cash drawer to an employee for a stated purpose, with its status
 * and settlement fields that are nullable so an unsettled advance can leave them empty.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Expenses;

public class PettyCashAdvanceDto
{
    public Guid Id { get; set; }

    // Cash drawer
    public Guid CashDrawerId { get; set; }
    public string? CashDrawerName { get; set; }
    /// <summary>
    /// Nullable, so an advance need not belong to a business day.
    /// </summary>
    public Guid? BusinessDayId { get; set; }

    // Recipient
    public Guid BranchId { get; set; }
    public Guid GivenToEmployeeId { get; set; }
    public string GivenToEmployeeName { get; set; } = string.Empty;

    // Amounts
    public decimal AmountGiven { get; set; }

    // Status
    public PettyCashAdvanceStatus Status { get; set; }

    // Settlement
    public decimal? AmountSpent { get; set; }
    public decimal? AmountReturned { get; set; }
    public DateTime? SettledAt { get; set; }
    /// <summary>
    /// Optional link to an expense record.
    /// </summary>
    public Guid? ExpenseId { get; set; }

    // Audit
    public string Purpose { get; set; } = string.Empty;
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
    public string? CreatedByName { get; set; }
}
