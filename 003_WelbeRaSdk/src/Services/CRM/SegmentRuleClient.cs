/*
 * Manages customer segment rules under api/crm/segment-rules through the injected IApiClient, with
 * each call wrapped by ExecuteApiCall into a Result. Unlike the other clients, the list call
 * builds its query string by hand and passes no query object.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.CRM.Segmentation;

namespace WelbeRa.Sdk.Services.CRM;

public class SegmentRuleClient : BaseSdkClient, ISegmentRuleClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/segment-rules";

    public SegmentRuleClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<CustomerSegmentRuleDto>>> GetAllAsync(SegmentRuleFilterRequest? filter = null, CancellationToken cancellationToken = default)
    {
        // With a null filter nothing is added, so the request goes to the bare URL and paging is
        // left to the endpoint.
        var queryParams = new List<string>();
        if (filter != null)
        {
            // The filter's Page is sent under the name pageNumber. For Page 2, PageSize 20 and
            // IsActive true, with the other values unset, the URL becomes
            // api/crm/segment-rules?pageNumber=2&pageSize=20&isActive=True, because bool.ToString
            // gives "True".
            queryParams.Add($"pageNumber={filter.Page}");
            queryParams.Add($"pageSize={filter.PageSize}");
            if (filter.TargetSegment.HasValue) queryParams.Add($"targetSegment={filter.TargetSegment.Value}");
            if (filter.IsActive.HasValue) queryParams.Add($"isActive={filter.IsActive.Value}");
            if (filter.IsSystemRule.HasValue) queryParams.Add($"isSystemRule={filter.IsSystemRule.Value}");
        }

        var queryString = queryParams.Count > 0 ? "?" + string.Join("&", queryParams) : "";
        // The query is already in the URL, so null is passed as the query object.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<CustomerSegmentRuleDto>>($"{BaseUrl}{queryString}", null, cancellationToken));
    }

    public Task<Result<CustomerSegmentRuleDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The ! operator only affects the compiler's nullability analysis; it adds no runtime
        // check on the result.
        return ExecuteApiCall(() => _apiClient.GetAsync<CustomerSegmentRuleDto>($"{BaseUrl}/{id}", null, cancellationToken))!;
    }

    public Task<Result<CustomerSegmentRuleDto>> CreateAsync(CreateSegmentRuleRequest request, CancellationToken cancellationToken = default)
    {
        // No null-body check is made here, unlike the Books clients, so what comes back for an
        // empty body depends on ExecuteApiCall.
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateSegmentRuleRequest, CustomerSegmentRuleDto>(BaseUrl, request, cancellationToken))!;
    }

    public Task<Result<CustomerSegmentRuleDto>> UpdateAsync(Guid id, UpdateSegmentRuleRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateSegmentRuleRequest, CustomerSegmentRuleDto>($"{BaseUrl}/{id}", request, cancellationToken))!;
    }

    public Task<Result<bool>> ToggleActiveAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // The toggle is a POST with an empty object as its body; the endpoint's boolean reply is
        // returned inside the Result.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/toggle", new { }, cancellationToken));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));
    }
}
