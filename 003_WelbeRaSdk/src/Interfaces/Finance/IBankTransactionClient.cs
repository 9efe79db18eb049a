/*
 * Declares bank-transaction operations that are all addressed through their owning bank account.
 * Every method takes the bank account id, and single-transaction calls also take the transaction
 * id.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.BankAccounts;

namespace WelbeRa.Sdk.Interfaces.Finance;

public interface IBankTransactionClient
{
    Task<Result<PaginatedList<BankTransactionDto>>> GetByBankAccountAsync(Guid bankAccountId, BankTransactionFilterRequest request, CancellationToken cancellationToken = default);
    Task<Result<BankTransactionDto>> GetByIdAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default);
    Task<Result<BankTransactionDto>> CreateAsync(Guid bankAccountId, CreateBankTransactionRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Reconciles one transaction and returns it. Account-level reconciliation, by contrast, takes
    /// a request body.
    /// </summary>
    Task<Result<BankTransactionDto>> ReconcileAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default);
}
