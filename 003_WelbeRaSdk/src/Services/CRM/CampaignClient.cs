/*
 * Exposes campaign reads, creation, editing and lifecycle commands as typed calls. Each call
 * builds a relative path under the campaigns route, adds an optional query object or request body,
 * and passes them to the injected IApiClient. The API call is handed as a deferred lambda to the
 * inherited ExecuteApiCall, and that method's Task is returned as is, so nothing here awaits or
 * inspects a response. The client holds no state beyond the API client, so calls can be made in
 * any order.
 */
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Sdk.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Campaigns;
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// Client for campaign management operations.
/// </summary>
public class CampaignClient : BaseSdkClient, ICampaignClient
{
    /// <summary>
    /// Set once in the constructor, which throws on a null argument, so the methods below use it
    /// without checks.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/crm/campaigns";

    public CampaignClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<CampaignDetailDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<CampaignDetailDto>($"{BaseUrl}/{id}", null, cancellationToken));
    }

    public Task<Result<PaginatedList<CampaignDto>>> GetAllAsync(
        int page = 1,
        int pageSize = 20,
        CampaignStatus? status = null,
        CampaignType? type = null,
        CancellationToken cancellationToken = default)
    {
        // Property names come from the parameter names, so renaming a parameter renames the
        // property handed to the API client; null status or type values are passed along as they
        // are.
        var queryParams = new
        {
            page,
            pageSize,
            status,
            type
        };
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<CampaignDto>>(BaseUrl, queryParams, cancellationToken));
    }

    public Task<Result<IEnumerable<CampaignDto>>> GetActiveCampaignsAsync(CancellationToken cancellationToken = default)
    {
        // The path is written out in full rather than built from BaseUrl, so changing BaseUrl does
        // not move this route or the drafts route below.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<CampaignDto>>($"api/crm/campaigns/active", null, cancellationToken));
    }

    public Task<Result<IEnumerable<CampaignDto>>> GetDraftCampaignsAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<CampaignDto>>($"api/crm/campaigns/drafts", null, cancellationToken));
    }

    public Task<Result<CampaignDto>> CreateAsync(CreateCampaignRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateCampaignRequest, CampaignDto>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<CampaignDto>> UpdateAsync(Guid id, UpdateCampaignRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateCampaignRequest, CampaignDto>($"{BaseUrl}/{id}", request, cancellationToken));
    }

    public Task<Result<bool>> ScheduleAsync(Guid id, DateTime scheduledAt, CancellationToken cancellationToken = default)
    {
        // The campaign id goes into both the route and the request body.
        var request = new ScheduleCampaignRequest { CampaignId = id, ScheduledAt = scheduledAt };
        return ExecuteApiCall(() => _apiClient.PostAsync<ScheduleCampaignRequest, bool>($"{BaseUrl}/{id}/schedule", request, cancellationToken));
    }

    public Task<Result<bool>> ActivateAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Activate, pause, resume and cancel differ only in their last path segment; each posts a
        // null body typed as object and expects a bool.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/activate", null, cancellationToken));
    }

    public Task<Result<bool>> PauseAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/pause", null, cancellationToken));
    }

    public Task<Result<bool>> ResumeAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/resume", null, cancellationToken));
    }

    public Task<Result<bool>> CancelAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/cancel", null, cancellationToken));
    }
}
