/*
 * Read models for drawer cash movements: one row per transaction with its order, approver and
 * creator names, and a per-type total of count and amount.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class CashTransactionDto
{
    public Guid Id { get; set; }
    public Guid CashDrawerId { get; set; }
    public string? CashDrawerName { get; set; }
    public CashTransactionType TransactionType { get; set; }
    /// <summary>
    /// Enum member name, recomputed on each read; it has no setter, so clients cannot send it back.
    /// </summary>
    public string TransactionTypeName => TransactionType.ToString();
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public Guid? OrderId { get; set; }
    public string? OrderNumber { get; set; }
    public Guid? ApprovedBy { get; set; }
    public string? ApprovedByName { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
    public string? CreatedByName { get; set; }
}

public class CashTransactionSummaryDto
{
    public CashTransactionType TransactionType { get; set; }
    public string TransactionTypeName => TransactionType.ToString();
    public int Count { get; set; }
    public decimal TotalAmount { get; set; }
}
