/*
 * Handles vendor bills under api/finance/vendorbills, passing the client and the same base path to
 * EntityClient, which is typed by the bill DTO and its create and update requests. It adds
 * filtered listing, posting, paying, batch paying, supplier balances and statements, and opening
 * balances. Each added method hands a delegate to the inherited ExecuteApiCall, which yields the
 * Result. The POST methods turn a null response into an InvalidOperationException inside that
 * delegate, so null is not handed back as data. GetSupplierBalancesAsync can answer without any
 * request when its id list is empty.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Contracts.Enums.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.VendorBills;

namespace WelbeRa.Sdk.Services.Finance;

public class VendorBillClient : EntityClient<VendorBillDto, CreateVendorBillRequest, UpdateVendorBillRequest>, IVendorBillClient
{
    /// <summary>
    /// The same instance given to the base constructor is kept here so the added methods can call
    /// it directly.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/vendorbills";

    public VendorBillClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// All filters are optional and travel as properties of an anonymous query object; how null
    /// ones appear in the query string is up to the API client.
    /// </summary>
    public Task<Result<IEnumerable<VendorBillSummaryDto>>> GetAllAsync(
        InvoiceStatus? status = null,
        Guid? supplierId = null,
        DateTime? fromDate = null,
        DateTime? toDate = null,
        bool? isPosted = null,
        bool overdueOnly = false,
        int? daysUntilDue = null,
        CancellationToken cancellationToken = default)
    {
        // Because overdueOnly is a plain bool rather than a nullable one, OverdueOnly is always
        // set, and it is false by default.
        var query = new
        {
            Status = status,
            SupplierId = supplierId,
            FromDate = fromDate,
            ToDate = toDate,
            IsPosted = isPosted,
            OverdueOnly = overdueOnly,
            DaysUntilDue = daysUntilDue
        };

        return ExecuteApiCall(async () => await _apiClient.GetAsync<IEnumerable<VendorBillSummaryDto>>(BaseUrl, query, cancellationToken));
    }

    /// <summary>
    /// Because includePayments has no default, every caller must choose; it is sent as the
    /// IncludePayments query value on the by-id route.
    /// </summary>
    public Task<Result<VendorBillDto>> GetByIdAsync(Guid id, bool includePayments, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<VendorBillDto>($"{BaseUrl}/{id}", new { IncludePayments = includePayments }, cancellationToken));
    }

    /// <summary>
    /// Posts an empty body to {id}/post and expects the resulting bill back.
    /// </summary>
    public async Task<Result<VendorBillDto>> PostAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, VendorBillDto>($"{BaseUrl}/{id}/post", new { }, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }

    /// <summary>
    /// The payment request is the body of {id}/pay, and the result is the payment record, not the
    /// updated bill.
    /// </summary>
    public async Task<Result<VendorBillPaymentDto>> PayAsync(Guid id, CreateVendorBillPaymentRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<CreateVendorBillPaymentRequest, VendorBillPaymentDto>($"{BaseUrl}/{id}/pay", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }

    public Task<Result<List<SupplierBalanceDto>>> GetSupplierBalancesAsync(IEnumerable<Guid> supplierIds, CancellationToken cancellationToken = default)
    {
        // Distinct removes repeated ids before the query is built, and a null sequence makes
        // Distinct throw ArgumentNullException.
        var ids = supplierIds.Distinct().ToList();
        // When no ids remain, the method returns a successful empty list without sending any
        // request.
        if (ids.Count == 0)
        {
            return Task.FromResult(Result<List<SupplierBalanceDto>>.Success(new List<SupplierBalanceDto>()));
        }

        // Repeats the parameter once per id, so ids [A, A, B] give "supplierIds=A&supplierIds=B";
        // the query object below is null because the string is already in the path.
        var queryString = string.Join("&", ids.Select(id => $"supplierIds={id}"));

        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<List<SupplierBalanceDto>>($"{BaseUrl}/supplier-balances?{queryString}", null, cancellationToken));
    }

    /// <summary>
    /// Leaving fromDate and toDate null passes the date range on unset, and the server picks the
    /// period.
    /// </summary>
    public Task<Result<SupplierStatementDto>> GetSupplierStatementAsync(Guid supplierId, DateTime? fromDate = null, DateTime? toDate = null, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
            await _apiClient.GetAsync<SupplierStatementDto>($"{BaseUrl}/supplier-statement", new
            {
                SupplierId = supplierId,
                FromDate = fromDate,
                ToDate = toDate
            }, cancellationToken));
    }

    public async Task<Result<VendorBillDto>> RecordOpeningBalanceAsync(RecordSupplierOpeningBalanceRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<RecordSupplierOpeningBalanceRequest, VendorBillDto>($"{BaseUrl}/opening-balance", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }

    /// <summary>
    /// One request carries the whole batch, and the returned DTO is the server's result for it; a
    /// null result becomes an InvalidOperationException.
    /// </summary>
    public async Task<Result<BatchVendorBillPaymentResultDto>> PayBatchAsync(BatchVendorBillPaymentRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<BatchVendorBillPaymentRequest, BatchVendorBillPaymentResultDto>($"{BaseUrl}/pay-batch", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null"));
    }
}
