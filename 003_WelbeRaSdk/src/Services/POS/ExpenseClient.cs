/*
 * Calls the expense endpoints under api/pos/expenses: categories, petty-cash advances, direct
 * expenses, supplier payables, listings and a daily summary. Unlike the delivery-zone client,
 * these methods do not use ExecuteApiCall. Each one deserializes the response body straight into a
 * Result envelope, so the success or failure state comes from the server's payload. The
 * constructor checks only the API client, and no state is kept between calls.
 */
using System.Globalization;
using System.Net.Http;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Expenses;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Sdk.Services.POS;

public class ExpenseClient : BaseSdkClient, IExpenseClient
{
    /// <summary>
    /// The constructor refuses null, so every call below has a client to use.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/expenses";

    public ExpenseClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// The includeInactive flag is sent as a query value under that exact name, taken from the
    /// anonymous object's property.
    /// </summary>
    public async Task<Result<List<ExpenseCategoryDto>>> GetCategoriesAsync(bool includeInactive = false, CancellationToken ct = default)
    {
        return await _apiClient.GetAsync<Result<List<ExpenseCategoryDto>>>(
            $"{BaseUrl}/categories", new { includeInactive }, ct);
    }

    public async Task<Result<ExpenseCategoryDto>> CreateCategoryAsync(CreateExpenseCategoryRequest request, CancellationToken ct = default)
    {
        return await _apiClient.PostAsync<CreateExpenseCategoryRequest, Result<ExpenseCategoryDto>>(
            $"{BaseUrl}/categories", request, ct);
    }

    public async Task<Result<ExpenseCategoryDto>> UpdateCategoryAsync(Guid id, UpdateExpenseCategoryRequest request, CancellationToken ct = default)
    {
        // Updates address the category by id in the path.
        return await _apiClient.PutAsync<UpdateExpenseCategoryRequest, Result<ExpenseCategoryDto>>(
            $"{BaseUrl}/categories/{id}", request, ct);
    }

    public async Task<Result<PettyCashAdvanceDto>> CreateAdvanceAsync(CreateAdvanceRequest request, CancellationToken ct = default)
    {
        // Creates a petty-cash advance; settling it is a separate PUT to advances/{id}/settle.
        return await _apiClient.PostAsync<CreateAdvanceRequest, Result<PettyCashAdvanceDto>>(
            $"{BaseUrl}/advances", request, ct);
    }

    public async Task<Result<PettyCashAdvanceDto>> SettleAdvanceAsync(Guid advanceId, SettleAdvanceRequest request, CancellationToken ct = default)
    {
        // The request body carries the settlement details, and the advance is identified only by
        // the path id.
        return await _apiClient.PutAsync<SettleAdvanceRequest, Result<PettyCashAdvanceDto>>(
            $"{BaseUrl}/advances/{advanceId}/settle", request, ct);
    }

    public async Task<Result<List<PettyCashAdvanceDto>>> GetOpenAdvancesAsync(Guid? businessDayId = null, CancellationToken ct = default)
    {
        // A null businessDayId is still a property of the query object; how IApiClient writes null
        // values is decided there.
        return await _apiClient.GetAsync<Result<List<PettyCashAdvanceDto>>>(
            $"{BaseUrl}/advances/open", new { businessDayId }, ct);
    }

    public async Task<Result<ExpenseDto>> RecordDirectExpenseAsync(RecordDirectExpenseRequest request, CancellationToken ct = default)
    {
        return await _apiClient.PostAsync<RecordDirectExpenseRequest, Result<ExpenseDto>>(
            $"{BaseUrl}/direct", request, ct);
    }

    public async Task<Result<ExpenseDto>> RecordSupplierPayableAsync(RecordSupplierPayableRequest request, CancellationToken ct = default)
    {
        return await _apiClient.PostAsync<RecordSupplierPayableRequest, Result<ExpenseDto>>(
            $"{BaseUrl}/payables", request, ct);
    }

    /// <summary>
    /// fromDate and toDate are required, while the branch, category, payment type and vendor
    /// filters are optional.
    /// </summary>
    public async Task<Result<List<ExpenseDto>>> GetExpensesAsync(
        DateTime fromDate, DateTime toDate,
        Guid? branchId = null, Guid? categoryId = null,
        string? paymentType = null, string? vendorName = null,
        CancellationToken ct = default)
    {
        return await _apiClient.GetAsync<Result<List<ExpenseDto>>>(
            BaseUrl,
            new
            {
                fromDate = fromDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                toDate = toDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                branchId,
                categoryId,
                paymentType,
                vendorName
            }, ct);
    }

    public async Task<Result<ExpenseSummaryDto>> GetSummaryAsync(DateTime date, Guid? branchId = null, CancellationToken ct = default)
    {
        // The summary covers one calendar day, and the date is sent in the same invariant
        // yyyy-MM-dd form as the listing.
        return await _apiClient.GetAsync<Result<ExpenseSummaryDto>>(
            $"{BaseUrl}/summary", new { date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), branchId }, ct);
    }
}
