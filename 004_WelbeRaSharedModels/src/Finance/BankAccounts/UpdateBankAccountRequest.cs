/*
 * Carries edits to an existing bank account keyed by Id, and a request to reconcile an account
 * against a statement balance at a given date.
 */
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Finance.BankAccounts;

public class UpdateBankAccountRequest
{
    /// <summary>
    /// Omits TenantId, ChartOfAccountId, CurrencyId and OpeningBalance, so those values cannot be
    /// changed through this request.
    /// </summary>
    [Required]
    public Guid Id { get; set; }

    [Required]
    [MaxLength(200)]
    public string AccountName { get; set; } = null!;

    [Required]
    [MaxLength(50)]
    public string AccountNumber { get; set; } = null!;

    [Required]
    [MaxLength(200)]
    public string BankName { get; set; } = null!;

    [MaxLength(200)]
    public string? BankBranch { get; set; }

    [MaxLength(20)]
    public string? BankCode { get; set; }

    [MaxLength(50)]
    public string? IBAN { get; set; }

    [MaxLength(20)]
    public string? RoutingNumber { get; set; }

    /// <summary>
    /// There is no initializer here, so IsActive starts false on a new instance, unlike
    /// CreateBankAccountRequest, where it starts true.
    /// </summary>
    public bool IsActive { get; set; }
    public bool IsDefault { get; set; }
    public bool AllowOverdraft { get; set; }
    public decimal? OverdraftLimit { get; set; }
}

public class ReconcileBankAccountRequest
{
    [Required]
    public Guid Id { get; set; }

    [Required]
    public DateTime ReconciliationDate { get; set; }

    [Required]
    public decimal StatementBalance { get; set; }

    public string? Notes { get; set; }
}
