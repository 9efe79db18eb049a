/*
 * Lists, reads, creates, updates and deletes expense entries under api/books/expenses, and lists
 * payable staff, through the injected IApiClient. Each call is wrapped by ExecuteApiCall, which
 * returns a Result. Create and update treat a null response body as an error.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Books;
using WelbeRa.Shared.Models.Books.Expenses;

namespace WelbeRa.Sdk.Services.Books;

public class ExpenseEntryClient : BaseSdkClient, IExpenseEntryClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/books/expenses";

    public ExpenseEntryClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<ExpenseEntryDto>>> GetAllAsync(ExpenseEntryFilterRequest filter, CancellationToken ct = default)
    {
        // The filter object is passed to GetAsync as the query for the list request.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ExpenseEntryDto>>(BaseUrl, filter, ct));
    }

    public Task<Result<List<PayableStaffDto>>> GetPayableStaffAsync(CancellationToken ct = default)
    {
        // Payable staff come from api/books/staff, outside BaseUrl, and the request sends no query
        // object.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<PayableStaffDto>>("api/books/staff", null, ct));
    }

    public Task<Result<ExpenseEntryDto>> GetByIdAsync(Guid id, CancellationToken ct = default)
    {
        // The id goes in the path and no query object is sent.
        return ExecuteApiCall(() => _apiClient.GetAsync<ExpenseEntryDto>($"{BaseUrl}/{id}", null, ct));
    }

    public async Task<Result<ExpenseEntryDto>> CreateAsync(
        CreateExpenseEntryRequest request,
        CancellationToken ct = default)
    {
        // A null body from the POST becomes an InvalidOperationException inside the wrapped
        // lambda, so ExecuteApiCall handles it and it never comes back as a null success value.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateExpenseEntryRequest, ExpenseEntryDto>(
                BaseUrl, request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<ExpenseEntryDto>> UpdateAsync(
        Guid id,
        UpdateExpenseEntryRequest request,
        CancellationToken ct = default)
    {
        // Same null handling as create, applied to the PUT on the entry's id path.
        return await ExecuteApiCall(async () =>
            await _apiClient.PutAsync<UpdateExpenseEntryRequest, ExpenseEntryDto>(
                $"{BaseUrl}/{id}", request, ct) ?? throw new InvalidOperationException("API returned null"));
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", ct));
    }
}
