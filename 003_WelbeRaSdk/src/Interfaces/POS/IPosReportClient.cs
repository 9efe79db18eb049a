/*
 * Declares read-only POS report queries, each returning its report DTO wrapped in a Result and
 * taking an optional cancellation token. Most calls are scoped by a branch id plus either one date
 * or a start and end date. The X report is keyed by a shift id instead. The customer, delivery and
 * caller reports take a nullable branch id.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Reports;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPosReportClient
{
    Task<Result<EndOfDayReportDto>> GetEndOfDayReportAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default);
    Task<Result<SalesSummaryReportDto>> GetSalesSummaryAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<HourlySalesReportDto>> GetHourlySalesAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default);
    Task<Result<ItemSalesReportDto>> GetItemSalesAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<StaffPerformanceReportDto>> GetStaffPerformanceAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<PaymentBreakdownReportDto>> GetPaymentBreakdownAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<VoidDiscountReportDto>> GetVoidDiscountReportAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    /// <summary>
    /// Keyed by a shift id rather than a branch and date, such as the id of a shift obtained
    /// through IShiftClient.
    /// </summary>
    Task<Result<XReportDto>> GetXReportAsync(Guid shiftId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes a single business date rather than a range, unlike the X report, which is keyed by
    /// shift.
    /// </summary>
    Task<Result<ZReportDto>> GetZReportAsync(Guid branchId, DateTime businessDate, CancellationToken cancellationToken = default);
    /// <summary>
    /// topCustomers defaults to 20 when omitted. Unlike most branch-scoped reports in this
    /// interface, branchId is nullable here.
    /// </summary>
    Task<Result<CustomerSalesReportDto>> GetCustomerSalesAsync(Guid? branchId, DateTime startDate, DateTime endDate, int topCustomers = 20, CancellationToken cancellationToken = default);
    Task<Result<DeliveryPerformanceReportDto>> GetDeliveryPerformanceAsync(Guid? branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<TableTurnoverReportDto>> GetTableTurnoverAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    /// <summary>
    /// branchId is nullable here, as for the customer and delivery reports, while the other range
    /// reports require a branch.
    /// </summary>
    Task<Result<CallerPerformanceReportDto>> GetCallerPerformanceAsync(Guid? branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<LaborCostReportDto>> GetLaborCostAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    Task<Result<CashDrawerReconciliationReportDto>> GetCashDrawerReconciliationAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
    // Per-day per-denomination closing cash.
    Task<Result<List<DailyDenominationsDto>>> GetClosingDenominationsAsync(Guid branchId, DateTime startDate, DateTime endDate, CancellationToken cancellationToken = default);
}
