/*
 * Thin client over the feedback API. Each method builds a relative route, and for some calls a
 * query object or small body. It then passes the IApiClient request as a lambda to ExecuteApiCall,
 * inherited from BaseSdkClient, and returns that Result-wrapped task. The injected IApiClient is
 * the only shared state and is set once in the constructor. The calls cover reading and filtering
 * feedback, follow-up flags, staff responses, and feedback-request records looked up by code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Feedback;

namespace WelbeRa.Sdk.Services.CRM;

/// <summary>
/// SDK client for Feedback operations.
/// </summary>
public class FeedbackClient : BaseSdkClient, IFeedbackClient
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative route prefix; several methods below write this same prefix out in full, so changing
    /// the constant does not move those routes.
    /// </summary>
    private const string BaseUrl = "api/crm/feedback";

    public FeedbackClient(IApiClient apiClient)
    {
        // Fails at construction so no method can later reach a null client.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<FeedbackDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<FeedbackDto>($"{BaseUrl}/{id}", cancellationToken: cancellationToken));
    }

    public Task<Result<PaginatedList<FeedbackDto>>> GetAllAsync(FeedbackFilterRequest filter, CancellationToken cancellationToken = default)
    {
        // Only these eleven filter values are copied into the query object, under the same member
        // names. A property added to FeedbackFilterRequest reaches the API only if it is also
        // listed here.
        var queryParams = new
        {
            filter.Page,
            filter.PageSize,
            filter.BranchId,
            filter.CustomerId,
            filter.Status,
            filter.Source,
            filter.MinRating,
            filter.MaxRating,
            filter.FromDate,
            filter.ToDate,
            filter.RequiresFollowUp
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<FeedbackDto>>(BaseUrl, queryParams, cancellationToken));
    }

    public Task<Result<IEnumerable<FeedbackDto>>> GetRequiringFollowUpAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<IEnumerable<FeedbackDto>>("api/crm/feedback/requires-followup", cancellationToken: cancellationToken));
    }

    public Task<Result<FeedbackSummaryDto>> GetSummaryAsync(Guid? branchId = null, DateTime? fromDate = null, DateTime? toDate = null, CancellationToken cancellationToken = default)
    {
        // The member names come straight from the parameters, so they are lower-case, unlike the
        // capitalised names in GetAllAsync.
        var queryParams = new { branchId, fromDate, toDate };
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<FeedbackSummaryDto>("api/crm/feedback/summary", queryParams, cancellationToken));
    }

    public Task<Result<FeedbackDto>> RespondAsync(RespondToFeedbackRequest request, CancellationToken cancellationToken = default)
    {
        // The target id is taken from the request body itself, so the route and the body always
        // name the same feedback.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<RespondToFeedbackRequest, FeedbackDto>($"{BaseUrl}/{request.FeedbackId}/respond", request, cancellationToken));
    }

    public Task<Result<FeedbackDto>> MarkFollowUpRequiredAsync(Guid id, string? notes, CancellationToken cancellationToken = default)
    {
        // Notes is wrapped in an anonymous object, so a null note still posts a body with a Notes
        // member; the body is typed as object for PostAsync.
        var request = new { Notes = notes };
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, FeedbackDto>($"{BaseUrl}/{id}/require-followup", request, cancellationToken));
    }

    public Task<Result<FeedbackDto>> MarkFollowedUpAsync(Guid id, string? notes, CancellationToken cancellationToken = default)
    {
        // Same body shape as MarkFollowUpRequiredAsync; only the route suffix differs.
        var request = new { Notes = notes };
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, FeedbackDto>($"{BaseUrl}/{id}/complete-followup", request, cancellationToken));
    }

    public Task<Result<FeedbackRequestDto>> CreateRequestAsync(CreateFeedbackRequestRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<CreateFeedbackRequestRequest, FeedbackRequestDto>("api/crm/feedback/requests", request, cancellationToken));
    }

    public Task<Result<FeedbackRequestDto>> GetRequestByCodeAsync(string uniqueCode, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<FeedbackRequestDto>($"api/crm/feedback/requests/{uniqueCode}", cancellationToken: cancellationToken));
    }

    public Task<Result<FeedbackDto>> SubmitFeedbackAsync(SubmitFeedbackRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<SubmitFeedbackRequest, FeedbackDto>("api/crm/feedback/submit", request, cancellationToken));
    }
}
