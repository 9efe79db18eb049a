/*
 * Fetches profit and loss and staff pay reports through the injected IApiClient. The filter
 * objects are passed straight to GetAsync, and each call is wrapped by ExecuteApiCall to produce a
 * Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Books;
using WelbeRa.Shared.Models.Books.Expenses;
using WelbeRa.Shared.Models.Books.Reports;

namespace WelbeRa.Sdk.Services.Books;

public class BookReportsClient : BaseSdkClient, IBookReportsClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/books/reports";

    public BookReportsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<ProfitLossDto>> GetProfitLossAsync(
        ProfitLossFilterRequest filter,
        CancellationToken ct = default)
    {
        // The full path is written out here instead of being built from BaseUrl, so changing
        // BaseUrl does not move this call.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<ProfitLossDto>(
                "api/books/reports/profit-loss",
                filter,
                ct));
    }

    public Task<Result<StaffPayReportDto>> GetStaffPayAsync(
        StaffPayReportRequest filter,
        CancellationToken ct = default)
    {
        // Same pattern as the profit and loss call: the full path is a literal, and the request
        // object is handed to GetAsync as the query.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<StaffPayReportDto>(
                "api/books/reports/staff-pay",
                filter,
                ct));
    }
}
