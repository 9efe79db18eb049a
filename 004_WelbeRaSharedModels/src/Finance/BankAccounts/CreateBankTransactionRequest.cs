/*
 * Carries a new bank transaction for an account, with an optional journal entry against an offset
 * account. A separate request marks a transaction reconciled, optionally against a journal entry.
 */
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.Finance;

namespace WelbeRa.Shared.Models.Finance.BankAccounts;

public class CreateBankTransactionRequest
{
    public string? TenantId { get; set; }

    [Required]
    public Guid BankAccountId { get; set; }

    [MaxLength(100)]
    public string? TransactionReference { get; set; }

    [Required]
    public DateTime TransactionDate { get; set; }

    public DateTime? ValueDate { get; set; }

    [Required]
    [MaxLength(500)]
    public string Description { get; set; } = null!;

    [Required]
    public BankTransactionType TransactionType { get; set; }

    /// <summary>
    /// Required never fails on a decimal or bool, because neither can be null, so an Amount of 0
    /// and an IsDebit of false both pass. IsDebit carries the direction as its own flag.
    /// </summary>
    [Required]
    public decimal Amount { get; set; }

    [Required]
    public bool IsDebit { get; set; }

    [MaxLength(100)]
    public string? ExternalReference { get; set; }

    [MaxLength(200)]
    public string? Payee { get; set; }

    [MaxLength(50)]
    public string? CheckNumber { get; set; }

    // For creating journal entry
    public bool CreateJournalEntry { get; set; }
    /// <summary>
    /// Nullable and independent of CreateJournalEntry, so nothing here ties the two together.
    /// </summary>
    public Guid? OffsetAccountId { get; set; }
}

public class ReconcileBankTransactionRequest
{
    [Required]
    public Guid Id { get; set; }

    public Guid? JournalEntryId { get; set; }
}
