/*
 * Wraps the cost-center endpoints of the finance API. It adds a filtered list and an active-only
 * summary to the inherited entity operations, with each call passed through ExecuteApiCall to give
 * a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.CostCenters;

namespace WelbeRa.Sdk.Services.Finance;

/// <summary>
/// Cost Center Client - Handles cost center CRUD operations
/// </summary>
public class CostCenterClient : EntityClient<CostCenterDto, CreateCostCenterRequest, UpdateCostCenterRequest>, ICostCenterClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/costcenters";

    public CostCenterClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets all cost centers with filtering
    /// </summary>
    public Task<Result<PaginatedList<CostCenterDto>>> GetAllAsync(CostCenterFilterRequest request, CancellationToken cancellationToken = default)
    {
        // The filter request is sent as query values on api/finance/costcenters.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<CostCenterDto>>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Gets active cost centers summary
    /// </summary>
    public Task<Result<List<CostCenterSummaryDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        // The full path is hard-coded instead of being built from BaseUrl.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<CostCenterSummaryDto>>("api/finance/costcenters/active", cancellationToken: cancellationToken));
    }
}
