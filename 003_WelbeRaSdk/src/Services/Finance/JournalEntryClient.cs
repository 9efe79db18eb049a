/*
 * Wraps the journal entry endpoints: a filtered, paged listing plus the post, submit-for-approval,
 * void and reverse actions, each addressed by entry id. Entity calls come from EntityClient, which
 * is built with the same IApiClient and route. Each action is a POST to
 * api/finance/journalentries/{id}/{action} whose response is a JournalEntryDto. Void and reverse
 * send their own request bodies, while post and submit send an empty object.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.JournalEntries;

namespace WelbeRa.Sdk.Services.Finance;

public class JournalEntryClient
    : EntityClient<JournalEntryDto, CreateJournalEntryRequest, UpdateJournalEntryRequest>, IJournalEntryClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/journalentries";

    public JournalEntryClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<JournalEntrySummaryDto>>> GetAllAsync(
        JournalEntryFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        // The filter object is passed as the query argument of the GET, and the page holds summary
        // DTOs.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<JournalEntrySummaryDto>>(BaseUrl, request, cancellationToken));
    }

    /// <summary>
    /// Named after the /post action route rather than the HTTP helper it calls; id E goes to
    /// api/finance/journalentries/E/post with an empty body.
    /// </summary>
    public async Task<Result<JournalEntryDto>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // A null response becomes InvalidOperationException inside the delegate. All four action
        // methods in this class follow the same null rule.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, JournalEntryDto>($"{BaseUrl}/{id}/post", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<JournalEntryDto>> SubmitForApprovalAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, JournalEntryDto>($"{BaseUrl}/{id}/submit", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<JournalEntryDto>> VoidAsync(
        Guid id,
        VoidJournalEntryRequest request,
        CancellationToken cancellationToken = default)
    {
        // The caller's VoidJournalEntryRequest is sent as the POST body, unlike post and submit,
        // which send an empty object.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<VoidJournalEntryRequest, JournalEntryDto>($"{BaseUrl}/{id}/void", request, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<JournalEntryDto>> ReverseAsync(
        Guid id,
        ReverseJournalEntryRequest request,
        CancellationToken cancellationToken = default)
    {
        // Same shape as VoidAsync, with the ReverseJournalEntryRequest as the body and /reverse as
        // the final route segment.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<ReverseJournalEntryRequest, JournalEntryDto>($"{BaseUrl}/{id}/reverse", request, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }
}
