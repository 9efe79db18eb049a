/*
 * Carries the fields needed to create a bank account, linking it by Guid to a chart-of-accounts
 * entry and a currency.
 */
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Finance.BankAccounts;

public class CreateBankAccountRequest
{
    public string? TenantId { get; set; }  // Allow explicit tenant selection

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
    /// Required cannot catch an unset Guid, because a Guid is never null, so an unset
    /// ChartOfAccountId or CurrencyId still passes validation.
    /// </summary>
    [Required]
    public Guid ChartOfAccountId { get; set; }

    [Required]
    public Guid CurrencyId { get; set; }

    public decimal? OpeningBalance { get; set; }

    /// <summary>
    /// IsActive starts true on a new request, while IsDefault and AllowOverdraft start false.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public bool IsDefault { get; set; }
    public bool AllowOverdraft { get; set; }
    public decimal? OverdraftLimit { get; set; }
}
