/*
 * Exposes recurring bill endpoints beyond EntityClient: an unfiltered list, the pause, resume and
 * end actions, and an immediate generate call. Pause, resume and end share ActionAsync, which
 * changes only the last route segment. GenerateNowAsync posts to /generate and gets its own result
 * DTO. Each POST sends an empty object and turns a null response into InvalidOperationException
 * inside the delegate given to ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.RecurringBills;

namespace WelbeRa.Sdk.Services.Finance;

public class RecurringBillClient
    : EntityClient<RecurringBillDto, CreateRecurringBillRequest, UpdateRecurringBillRequest>, IRecurringBillClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/recurringbills";

    public RecurringBillClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<IEnumerable<RecurringBillDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        // No filter or paging is applied: the GET passes null for the query and returns the bills
        // as an IEnumerable.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<RecurringBillDto>>(BaseUrl, null, cancellationToken));
    }

    public Task<Result<RecurringBillDto>> PauseAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Example: id B becomes a POST to api/finance/recurringbills/B/pause.
        return ActionAsync(id, "pause", cancellationToken);
    }

    public Task<Result<RecurringBillDto>> ResumeAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ActionAsync(id, "resume", cancellationToken);
    }

    public Task<Result<RecurringBillDto>> EndAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ActionAsync(id, "end", cancellationToken);
    }

    public async Task<Result<GenerateRecurringBillResultDto>> GenerateNowAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // Returns GenerateRecurringBillResultDto rather than the bill itself, so it cannot reuse
        // ActionAsync, which is fixed to RecurringBillDto.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, GenerateRecurringBillResultDto>($"{BaseUrl}/{id}/generate", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    /// <summary>
    /// The action text is inserted into the route as-is; its only callers pass the constants pause,
    /// resume and end.
    /// </summary>
    private async Task<Result<RecurringBillDto>> ActionAsync(Guid id, string action, CancellationToken cancellationToken)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, RecurringBillDto>($"{BaseUrl}/{id}/{action}", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }
}
