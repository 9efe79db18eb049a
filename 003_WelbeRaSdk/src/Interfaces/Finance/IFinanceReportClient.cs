using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.Reports;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for finance report operations (BYOD).
/// </summary>
public interface IFinanceReportClient
{
    /// <summary>
    /// Gets the trial balance report.
    /// </summary>
    Task<Result<TrialBalanceDto>> GetTrialBalanceAsync(
        TrialBalanceRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the balance sheet report.
    /// </summary>
    Task<Result<BalanceSheetDto>> GetBalanceSheetAsync(
        BalanceSheetRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the income statement (profit & loss) report.
    /// </summary>
    Task<Result<IncomeStatementDto>> GetIncomeStatementAsync(
        IncomeStatementRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the cash flow statement report.
    /// </summary>
    Task<Result<CashFlowStatementDto>> GetCashFlowStatementAsync(
        CashFlowRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the general ledger report.
    /// </summary>
    Task<Result<GeneralLedgerReportDto>> GetGeneralLedgerAsync(
        GeneralLedgerRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the account statement.
    /// </summary>
    Task<Result<AccountStatementDto>> GetAccountStatementAsync(
        AccountStatementRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the accounts payable aging report.
    /// </summary>
    Task<Result<AccountsPayableAgingReportDto>> GetAccountsPayableAgingAsync(
        AgingReportRequest request,
        CancellationToken cancellationToken = default);
}
