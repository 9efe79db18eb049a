/*
 * Adds two read calls for tax rates to the EntityClient operations: a filtered page of full
 * TaxRateDto objects and an unpaged list of active rates as summaries. Both are wrapped by
 * ExecuteApiCall into a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.TaxRates;

namespace WelbeRa.Sdk.Services.Finance;

public class TaxRateClient
    : EntityClient<TaxRateDto, CreateTaxRateRequest, UpdateTaxRateRequest>, ITaxRateClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/taxrates";

    public TaxRateClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<TaxRateDto>>> GetAllAsync(
        TaxRateFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        // The filter request is the query argument of the GET, and the page holds full DTOs, not
        // summaries.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<TaxRateDto>>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<List<TaxRateSummaryDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        // Passes null for the query; the route api/finance/taxrates/active yields a plain List
        // with no paging.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TaxRateSummaryDto>>($"{BaseUrl}/active", null, cancellationToken));
    }
}
