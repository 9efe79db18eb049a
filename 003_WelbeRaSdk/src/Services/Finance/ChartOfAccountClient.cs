/*
 * Wraps the chart-of-accounts endpoints of the finance API. It adds a filtered list, a hierarchy
 * view that can be narrowed by account type, and a summary of postable accounts to the inherited
 * entity operations. Each call is passed through ExecuteApiCall to give a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.ChartOfAccounts;
using WelbeRa.Shared.Contracts.Enums.Finance;

namespace WelbeRa.Sdk.Services.Finance;

/// <summary>
/// Chart of Account Client - Handles chart of account CRUD operations
/// </summary>
public class ChartOfAccountClient : EntityClient<ChartOfAccountDto, CreateChartOfAccountRequest, UpdateChartOfAccountRequest>, IChartOfAccountClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/chartofaccounts";

    public ChartOfAccountClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets chart of accounts with filtering
    /// </summary>
    public Task<Result<PaginatedList<ChartOfAccountDto>>> GetAllAsync(ChartOfAccountFilterRequest request, CancellationToken cancellationToken = default)
    {
        // The filter request is sent as query values on the collection route.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<ChartOfAccountDto>>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Gets chart of accounts hierarchy
    /// </summary>
    public Task<Result<List<ChartOfAccountDto>>> GetHierarchyAsync(AccountType? accountType = null, CancellationToken cancellationToken = default)
    {
        // The query string is added only when a type is given. A null type yields
        // api/finance/chartofaccounts/hierarchy. A given type is interpolated through the enum's
        // ToString, which gives the member name for a defined value.
        var url = accountType.HasValue
            ? $"{BaseUrl}/hierarchy?accountType={accountType.Value}"
            : $"{BaseUrl}/hierarchy";
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ChartOfAccountDto>>(url, cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Gets postable accounts summary
    /// </summary>
    public Task<Result<List<ChartOfAccountSummaryDto>>> GetPostableAccountsAsync(CancellationToken cancellationToken = default)
    {
        // Returns summary objects rather than full account records.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ChartOfAccountSummaryDto>>($"{BaseUrl}/postable", cancellationToken: cancellationToken));
    }
}
