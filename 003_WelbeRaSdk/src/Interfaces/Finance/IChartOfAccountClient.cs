/*
 * Extends the generic entity client for chart-of-account entries with a filtered, paged listing, a
 * hierarchy view and a list of postable account summaries.
 */
using WelbeRa.Shared.Contracts.Enums.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.ChartOfAccounts;

namespace WelbeRa.Sdk.Interfaces.Finance;

public interface IChartOfAccountClient : IEntityClient<ChartOfAccountDto, CreateChartOfAccountRequest, UpdateChartOfAccountRequest>
{
    /// <summary>
    /// The new modifier hides the inherited GetAllAsync with a version that takes a
    /// chart-of-account filter request.
    /// </summary>
    new Task<Result<PaginatedList<ChartOfAccountDto>>> GetAllAsync(ChartOfAccountFilterRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// The account type is optional, and passing none leaves it null.
    /// </summary>
    Task<Result<List<ChartOfAccountDto>>> GetHierarchyAsync(AccountType? accountType = null, CancellationToken cancellationToken = default);
    Task<Result<List<ChartOfAccountSummaryDto>>> GetPostableAccountsAsync(CancellationToken cancellationToken = default);
}
