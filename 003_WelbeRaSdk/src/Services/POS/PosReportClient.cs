/*
 * Fetches POS report data with GET requests to paths under api/pos/reports. Unlike the sibling
 * clients, these methods do not go through ExecuteApiCall: each asks IApiClient.GetAsync to
 * deserialize the body straight into Result<T>, so the server's own result envelope is returned.
 * Any exception thrown by GetAsync reaches the caller unchanged, since nothing here catches it.
 * Filters travel as anonymous objects whose property names become query keys, and every DateTime
 * is cut to a yyyy-MM-dd string first.
 */
using System.Globalization;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Reports;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// POS Report client implementation
/// </summary>
public class PosReportClient : BaseSdkClient, IPosReportClient
{
    /// <summary>
    /// This is the only state, shared by every report call and never replaced after construction.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/reports";

    public PosReportClient(IApiClient apiClient)
    {
        // A null apiClient fails here at construction instead of at the first report request.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Formatting with the invariant culture keeps the Gregorian calendar whatever the thread
    /// culture is. It also drops the time of day and the DateTime kind, so 23:59 and 00:00 on the
    /// same day send the same date value.
    /// </summary>
    public async Task<Result<EndOfDayReportDto>> GetEndOfDayReportAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<EndOfDayReportDto>>($"{BaseUrl}/end-of-day", new { branchId, date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// Both bounds lose their time of day, so an endDate at 18:00 is sent as just that day, and the
    /// range can only be expressed in whole days.
    /// </summary>
    public async Task<Result<SalesSummaryReportDto>> GetSalesSummaryAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<SalesSummaryReportDto>>($"{BaseUrl}/sales-summary", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<HourlySalesReportDto>> GetHourlySalesAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<HourlySalesReportDto>>($"{BaseUrl}/hourly-sales", new { branchId, date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// Start and end are sent in the order given; this client does not compare them, so a reversed
    /// range goes to the server as is.
    /// </summary>
    public async Task<Result<ItemSalesReportDto>> GetItemSalesAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<ItemSalesReportDto>>($"{BaseUrl}/item-sales", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<StaffPerformanceReportDto>> GetStaffPerformanceAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<StaffPerformanceReportDto>>($"{BaseUrl}/staff-performance", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<PaymentBreakdownReportDto>> GetPaymentBreakdownAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<PaymentBreakdownReportDto>>($"{BaseUrl}/payment-breakdown", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<VoidDiscountReportDto>> GetVoidDiscountReportAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<VoidDiscountReportDto>>($"{BaseUrl}/void-discount", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// The X report is addressed by shift rather than by branch and date: the shift id is a path
    /// segment and no query object is passed.
    /// </summary>
    public async Task<Result<XReportDto>> GetXReportAsync(Guid shiftId, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<XReportDto>>($"{BaseUrl}/x-report/{shiftId}", cancellationToken: cancellationToken);

    /// <summary>
    /// The Z report sends its day under the key businessDate rather than date, because the query
    /// key comes from the anonymous property name.
    /// </summary>
    public async Task<Result<ZReportDto>> GetZReportAsync(Guid branchId, DateTime businessDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<ZReportDto>>($"{BaseUrl}/z-report", new { branchId, businessDate = businessDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// branchId is nullable here, as in the delivery and caller reports, unlike most report calls;
    /// how a null value appears in the query is left to GetAsync. topCustomers defaults to 20 and
    /// is sent as given.
    /// </summary>
    public async Task<Result<CustomerSalesReportDto>> GetCustomerSalesAsync(Guid? branchId, DateTime startDate, DateTime endDate, int topCustomers = 20, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<CustomerSalesReportDto>>($"{BaseUrl}/customer-sales", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), topCustomers }, cancellationToken);

    /// <summary>
    /// A null branchId is passed through here, while GetTableTurnoverAsync just below requires a
    /// branch.
    /// </summary>
    public async Task<Result<DeliveryPerformanceReportDto>> GetDeliveryPerformanceAsync(Guid? branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<DeliveryPerformanceReportDto>>($"{BaseUrl}/delivery-performance", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<TableTurnoverReportDto>> GetTableTurnoverAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<TableTurnoverReportDto>>($"{BaseUrl}/table-turnover", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<CallerPerformanceReportDto>> GetCallerPerformanceAsync(Guid? branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<CallerPerformanceReportDto>>($"{BaseUrl}/caller-performance", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    public async Task<Result<LaborCostReportDto>> GetLaborCostAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<LaborCostReportDto>>($"{BaseUrl}/labor-cost", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// The path segment is cash-reconciliation, which differs from the method name.
    /// </summary>
    public async Task<Result<CashDrawerReconciliationReportDto>> GetCashDrawerReconciliationAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<CashDrawerReconciliationReportDto>>($"{BaseUrl}/cash-reconciliation", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);

    /// <summary>
    /// The Result wraps the list as the server sends it; no grouping or filtering of entries
    /// happens here.
    /// </summary>
    public async Task<Result<List<DailyDenominationsDto>>> GetClosingDenominationsAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default)
        => await _apiClient.GetAsync<Result<List<DailyDenominationsDto>>>($"{BaseUrl}/closing-denominations", new { branchId, startDate = startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), endDate = endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, cancellationToken);
}
