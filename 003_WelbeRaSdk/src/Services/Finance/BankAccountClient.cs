/*
 * Wraps the bank-account endpoints of the finance API. The inherited entity client supplies the
 * generic operations on the shared route, and this class adds a filtered list, an active-account
 * summary and a reconcile action, each run through ExecuteApiCall to give a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.BankAccounts;

namespace WelbeRa.Sdk.Services.Finance;

/// <summary>
/// Bank Account Client - Handles bank account CRUD operations
/// </summary>
public class BankAccountClient : EntityClient<BankAccountDto, CreateBankAccountRequest, UpdateBankAccountRequest>, IBankAccountClient
{
    /// <summary>
    /// Kept here as well so the extra endpoints can call the API directly.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/bankaccounts";

    public BankAccountClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets all bank accounts with filtering
    /// </summary>
    public Task<Result<PaginatedList<BankAccountDto>>> GetAllAsync(BankAccountFilterRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<BankAccountDto>>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Gets active bank accounts summary
    /// </summary>
    public Task<Result<List<BankAccountSummaryDto>>> GetActiveAccountsAsync(CancellationToken cancellationToken = default)
    {
        // The path is written out in full rather than built from BaseUrl, so a route change must
        // touch both.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<BankAccountSummaryDto>>("api/finance/bankaccounts/active", cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Reconciles a bank account
    /// </summary>
    public async Task<Result<BankAccountDto>> ReconcileAsync(Guid id, ReconcileBankAccountRequest request, CancellationToken cancellationToken = default)
    {
        // Posts to api/finance/bankaccounts/{id}/reconcile. A null body becomes an
        // InvalidOperationException inside the delegate, so no successful Result holds null.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<ReconcileBankAccountRequest, BankAccountDto>($"{BaseUrl}/{id}/reconcile", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }
}
