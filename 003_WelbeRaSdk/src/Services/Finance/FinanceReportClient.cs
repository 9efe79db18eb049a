using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.Reports;

namespace WelbeRa.Sdk.Services.Finance;

/// <summary>
/// Finance Report Client - Handles finance reporting operations
/// </summary>
public class FinanceReportClient : BaseSdkClient, IFinanceReportClient
{
    /// <summary>
    /// Reports are read-only, so this derives from BaseSdkClient and exposes no CRUD.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/reports";

    public FinanceReportClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets the Trial Balance report
    /// </summary>
    public Task<Result<TrialBalanceDto>> GetTrialBalanceAsync(TrialBalanceRequest request, CancellationToken cancellationToken = default)
    {
        // Every report passes its request object as query parameters on a GET; its property names
        // become the query keys.
        return ExecuteApiCall(() => _apiClient.GetAsync<TrialBalanceDto>($"{BaseUrl}/trial-balance", request, cancellationToken));
    }

    /// <summary>
    /// Gets the Balance Sheet report
    /// </summary>
    public Task<Result<BalanceSheetDto>> GetBalanceSheetAsync(BalanceSheetRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<BalanceSheetDto>($"{BaseUrl}/balance-sheet", request, cancellationToken));
    }

    /// <summary>
    /// Gets the Income Statement report
    /// </summary>
    public Task<Result<IncomeStatementDto>> GetIncomeStatementAsync(IncomeStatementRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<IncomeStatementDto>($"{BaseUrl}/income-statement", request, cancellationToken));
    }

    /// <summary>
    /// Gets the Cash Flow Statement report
    /// </summary>
    public Task<Result<CashFlowStatementDto>> GetCashFlowStatementAsync(CashFlowRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<CashFlowStatementDto>($"{BaseUrl}/cash-flow", request, cancellationToken));
    }

    /// <summary>
    /// Gets the General Ledger report
    /// </summary>
    public Task<Result<GeneralLedgerReportDto>> GetGeneralLedgerAsync(GeneralLedgerRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<GeneralLedgerReportDto>($"{BaseUrl}/general-ledger", request, cancellationToken));
    }

    /// <summary>
    /// Gets the Account Statement report
    /// </summary>
    public Task<Result<AccountStatementDto>> GetAccountStatementAsync(AccountStatementRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<AccountStatementDto>($"{BaseUrl}/account-statement", request, cancellationToken));
    }

    /// <summary>
    /// Gets the Accounts Payable Aging report
    /// </summary>
    public Task<Result<AccountsPayableAgingReportDto>> GetAccountsPayableAgingAsync(AgingReportRequest request, CancellationToken cancellationToken = default)
    {
        // The server route uses the short name ap-aging, unlike the longer method and type names.
        return ExecuteApiCall(() => _apiClient.GetAsync<AccountsPayableAgingReportDto>($"{BaseUrl}/ap-aging", request, cancellationToken));
    }
}
