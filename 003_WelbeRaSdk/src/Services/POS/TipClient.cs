/*
 * Client for tips and tip pools under api/pos/tips. It reads tips by order or employee, a daily
 * branch summary, pools and unpaid distributions. It posts new tips, pool distribution, pool
 * closing and distribution payout. Each method builds a route from its ids, optionally adds an
 * anonymous query or body object, and hands the IApiClient call to ExecuteApiCall from
 * BaseSdkClient so the caller gets a Result. The only state is the injected client.
 */
using System.Net.Http.Json;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Tips;

namespace WelbeRa.Sdk.Services.POS;

public class TipClient : BaseSdkClient, ITipClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/tips";

    public TipClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<TipDto>>> GetByOrderAsync(Guid orderId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TipDto>>(
            $"{BaseUrl}/order/{orderId}", cancellationToken: cancellationToken));
    }

    public Task<Result<List<TipDto>>> GetByEmployeeAsync(Guid employeeId, DateTime startDate, DateTime endDate,
        CancellationToken cancellationToken = default)
    {
        // The date range goes as startDate and endDate query values rather than in the path. No
        // range check happens here, so both dates reach the server as given.
        var queryParams = new { startDate, endDate };
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TipDto>>(
            $"{BaseUrl}/employee/{employeeId}", queryParams, cancellationToken));
    }

    public Task<Result<TipSummaryDto>> GetDailySummaryAsync(Guid branchId, DateTime date,
        CancellationToken cancellationToken = default)
    {
        // The branch and date are both query values. The route is written out in full but equals
        // the base path plus /summary.
        var queryParams = new { branchId, date };
        return ExecuteApiCall(() => _apiClient.GetAsync<TipSummaryDto>(
            $"api/pos/tips/summary", queryParams, cancellationToken));
    }

    public Task<Result<TipPoolDto>> GetPoolByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<TipPoolDto>(
            $"{BaseUrl}/pools/{id}", cancellationToken: cancellationToken));
    }

    public Task<Result<List<TipPoolDto>>> GetOpenPoolsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TipPoolDto>>(
            $"{BaseUrl}/pools/open/{branchId}", cancellationToken: cancellationToken));
    }

    public Task<Result<List<TipPoolDistributionDto>>> GetUnpaidDistributionsAsync(Guid employeeId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<TipPoolDistributionDto>>(
            $"{BaseUrl}/distributions/unpaid/{employeeId}", cancellationToken: cancellationToken));
    }

    public Task<Result<TipDto>> AddTipAsync(CreateTipDto request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateTipDto, TipDto>(
            $"{BaseUrl}", request, cancellationToken));
    }

    public Task<Result<TipPoolDto>> DistributePoolAsync(Guid poolId, DistributeTipsDto request,
        CancellationToken cancellationToken = default)
    {
        // The distribution details travel in the body while the path selects the pool, and the
        // response is read as a TipPoolDto.
        return ExecuteApiCall(() => _apiClient.PostAsync<DistributeTipsDto, TipPoolDto>(
            $"{BaseUrl}/pools/{poolId}/distribute", request, cancellationToken));
    }

    public Task<Result<TipPoolDto>> ClosePoolAsync(Guid poolId, CancellationToken cancellationToken = default)
    {
        // Closing posts an empty object as the body, and only the pool id in the path selects the
        // pool.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, TipPoolDto>(
            $"{BaseUrl}/pools/{poolId}/close", new { }, cancellationToken));
    }

    public Task<Result<TipPoolDistributionDto>> MarkDistributionPaidAsync(
        Guid distributionId, string payoutMethod, CancellationToken cancellationToken = default)
    {
        // The payout method is wrapped in an anonymous object so it travels as a named field in
        // the body, not as a bare string.
        var request = new { payoutMethod };
        return ExecuteApiCall(() => _apiClient.PostAsync<object, TipPoolDistributionDto>(
            $"{BaseUrl}/distributions/{distributionId}/pay", request, cancellationToken));
    }
}
