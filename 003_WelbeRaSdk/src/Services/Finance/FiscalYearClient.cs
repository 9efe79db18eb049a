/*
 * Calls the fiscal-year endpoints of the finance API: listing years, getting the current year, a
 * year's periods and the current period, and closing or reopening a period. The standard entity
 * calls come from EntityClient, which gets the same IApiClient and base route. The methods here
 * build sub-routes from BaseUrl and hand each IApiClient call as a delegate to ExecuteApiCall,
 * which produces the returned Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.FiscalYears;

namespace WelbeRa.Sdk.Services.Finance;

public class FiscalYearClient
    : EntityClient<FiscalYearDto, CreateFiscalYearRequest, UpdateFiscalYearRequest>, IFiscalYearClient
{
    /// <summary>
    /// Used by the extra endpoints below; the same instance is also passed to the base constructor.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/fiscalyears";

    /// <summary>
    /// The base constructor runs before this body, so a null apiClient reaches EntityClient before
    /// the guard below throws ArgumentNullException.
    /// </summary>
    public FiscalYearClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<FiscalYearSummaryDto>>> GetAllAsync(
        FiscalYearFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        // The filter request is passed as the query argument of the GET, and the result is typed
        // as one page of summary DTOs rather than full FiscalYearDto objects.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<FiscalYearSummaryDto>>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<FiscalYearDto>> GetCurrentAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<FiscalYearDto>($"{BaseUrl}/current", null, cancellationToken));
    }

    public Task<Result<List<FiscalPeriodDto>>> GetPeriodsAsync(
        Guid fiscalYearId,
        CancellationToken cancellationToken = default)
    {
        // Example: for year id Y the route becomes api/finance/fiscalyears/Y/periods, with no
        // query object.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<FiscalPeriodDto>>($"{BaseUrl}/{fiscalYearId}/periods", null, cancellationToken));
    }

    public Task<Result<FiscalPeriodDto>> GetCurrentPeriodAsync(CancellationToken cancellationToken = default)
    {
        // Unlike GetPeriodsAsync, this route has no fiscal year id:
        // api/finance/fiscalyears/periods/current.
        return ExecuteApiCall(() => _apiClient.GetAsync<FiscalPeriodDto>($"{BaseUrl}/periods/current", null, cancellationToken));
    }

    public async Task<Result<FiscalPeriodDto>> ClosePeriodAsync(
        Guid periodId,
        CancellationToken cancellationToken = default)
    {
        // Posts an empty anonymous object typed as object. A null response becomes
        // InvalidOperationException inside the delegate, so the throw happens within the call
        // handed to ExecuteApiCall. ReopenPeriodAsync has the same shape, with /reopen as the last
        // segment.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, FiscalPeriodDto>($"{BaseUrl}/periods/{periodId}/close", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<FiscalPeriodDto>> ReopenPeriodAsync(
        Guid periodId,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, FiscalPeriodDto>($"{BaseUrl}/periods/{periodId}/reopen", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }
}
