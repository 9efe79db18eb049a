/*
 * Extends the generic entity client for bank accounts with a filtered listing, active-account
 * summaries and reconciliation.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.BankAccounts;

namespace WelbeRa.Sdk.Interfaces.Finance;

public interface IBankAccountClient : IEntityClient<BankAccountDto, CreateBankAccountRequest, UpdateBankAccountRequest>
{
    /// <summary>
    /// The new modifier hides the inherited GetAllAsync with a version that takes a bank-account
    /// filter request.
    /// </summary>
    new Task<Result<PaginatedList<BankAccountDto>>> GetAllAsync(BankAccountFilterRequest request, CancellationToken cancellationToken = default);
    Task<Result<List<BankAccountSummaryDto>>> GetActiveAccountsAsync(CancellationToken cancellationToken = default);
    Task<Result<BankAccountDto>> ReconcileAsync(Guid id, ReconcileBankAccountRequest request, CancellationToken cancellationToken = default);
}
