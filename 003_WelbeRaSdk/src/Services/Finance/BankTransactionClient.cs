/*
 * Wraps the transaction endpoints, which sit under a parent bank account. Every route is built as
 * {BaseUrl}/{bankAccountId}/transactions, with the transaction id appended where one record is
 * meant. Each call goes through ExecuteApiCall from BaseSdkClient, which returns a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.BankAccounts;

namespace WelbeRa.Sdk.Services.Finance;

/// <summary>
/// Bank Transaction Client - Handles bank transaction operations
/// </summary>
public class BankTransactionClient : BaseSdkClient, IBankTransactionClient
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Transactions have no route of their own, so the base is the bank-account route and each
    /// method nests beneath it.
    /// </summary>
    private const string BaseUrl = "api/finance/bankaccounts";

    public BankTransactionClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets transactions for a bank account with filtering
    /// </summary>
    public Task<Result<PaginatedList<BankTransactionDto>>> GetByBankAccountAsync(Guid bankAccountId, BankTransactionFilterRequest request, CancellationToken cancellationToken = default)
    {
        // The filter request goes to GetAsync as the query object. For example, account A gives
        // api/finance/bankaccounts/A/transactions.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<BankTransactionDto>>($"{BaseUrl}/{bankAccountId}/transactions", request, cancellationToken));
    }

    /// <summary>
    /// Gets a specific transaction by ID
    /// </summary>
    public Task<Result<BankTransactionDto>> GetByIdAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default)
    {
        // Both ids are needed, since the transaction path is scoped to its account:
        // api/finance/bankaccounts/A/transactions/T.
        return ExecuteApiCall(() => _apiClient.GetAsync<BankTransactionDto>($"{BaseUrl}/{bankAccountId}/transactions/{transactionId}", cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Creates a new bank transaction
    /// </summary>
    public async Task<Result<BankTransactionDto>> CreateAsync(Guid bankAccountId, CreateBankTransactionRequest request, CancellationToken cancellationToken = default)
    {
        // A null response body is thrown as InvalidOperationException inside the delegate rather
        // than returned as a value.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateBankTransactionRequest, BankTransactionDto>($"{BaseUrl}/{bankAccountId}/transactions", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }

    /// <summary>
    /// Marks a transaction as reconciled
    /// </summary>
    public async Task<Result<BankTransactionDto>> ReconcileAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default)
    {
        // The reconcile action takes no input, so an empty anonymous object is posted as the body.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, BankTransactionDto>($"{BaseUrl}/{bankAccountId}/transactions/{transactionId}/reconcile", new { }, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }

    /// <summary>
    /// Deletes a transaction
    /// </summary>
    public Task<Result<bool>> DeleteAsync(Guid bankAccountId, Guid transactionId, CancellationToken cancellationToken = default)
    {
        // The server's reply is read as a bool and returned inside the Result.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{bankAccountId}/transactions/{transactionId}", cancellationToken));
    }
}
