/*
 * Calls the expense category endpoints under api/books/expense-categories through the injected
 * IApiClient. Every call runs inside ExecuteApiCall from BaseSdkClient, which turns it into a
 * Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Books;
using WelbeRa.Shared.Models.Books.Categories;

namespace WelbeRa.Sdk.Services.Books;

public class BookExpenseCategoryClient : BaseSdkClient, IBookExpenseCategoryClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/books/expense-categories";

    public BookExpenseCategoryClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<BookExpenseCategoryDto>>> GetAllAsync(bool includeInactive = false, CancellationToken ct = default)
    {
        // The anonymous object carries includeInactive as the query value, so inactive categories
        // are left out unless the caller asks for them.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<BookExpenseCategoryDto>>(BaseUrl, new { includeInactive }, ct));
    }

    public async Task<Result<BookExpenseCategoryDto>> CreateAsync(
        CreateBookExpenseCategoryRequest request,
        CancellationToken ct = default)
    {
        // A null response body is turned into an InvalidOperationException inside the lambda, so
        // it reaches ExecuteApiCall like any other failure rather than coming back as a null
        // success.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateBookExpenseCategoryRequest, BookExpenseCategoryDto>(
                BaseUrl, request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<BookExpenseCategoryDto>> UpdateAsync(
        Guid id,
        UpdateBookExpenseCategoryRequest request,
        CancellationToken ct = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateBookExpenseCategoryRequest, BookExpenseCategoryDto>(
                $"{BaseUrl}/{id}", request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default)
    {
        // The category id goes in the path, and the endpoint's boolean reply is returned inside
        // the Result.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", ct));
    }
}
