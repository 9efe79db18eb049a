/*
 * Lists, reads, creates, updates and deletes sales entries under api/books/sales through the
 * injected IApiClient. It follows the same pattern as the expense entry client, with each call
 * wrapped by ExecuteApiCall into a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Books;
using WelbeRa.Shared.Models.Books.Sales;

namespace WelbeRa.Sdk.Services.Books;

public class SalesEntryClient : BaseSdkClient, ISalesEntryClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/books/sales";

    public SalesEntryClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<SalesEntryDto>>> GetAllAsync(SalesEntryFilterRequest filter, CancellationToken ct = default)
    {
        // The filter object becomes the query for the list request.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<SalesEntryDto>>(BaseUrl, filter, ct));
    }

    public Task<Result<SalesEntryDto>> GetByIdAsync(Guid id, CancellationToken ct = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<SalesEntryDto>($"{BaseUrl}/{id}", null, ct));
    }

    public async Task<Result<SalesEntryDto>> CreateAsync(
        CreateSalesEntryRequest request,
        CancellationToken ct = default)
    {
        // A null response body is turned into an InvalidOperationException, so ExecuteApiCall
        // reports it rather than returning a null entry.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateSalesEntryRequest, SalesEntryDto>(
                BaseUrl, request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<SalesEntryDto>> UpdateAsync(
        Guid id,
        UpdateSalesEntryRequest request,
        CancellationToken ct = default)
    {
        // Same null-to-exception handling as create, for the PUT on the entry's id path.
        return await ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateSalesEntryRequest, SalesEntryDto>(
                $"{BaseUrl}/{id}", request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default)
    {
        // The id goes in the path, and the endpoint's boolean reply is returned inside the Result.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", ct));
    }
}
