using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Reports;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for inventory report operations.
/// </summary>
public interface IInventoryReportClient
{
    /// <summary>
    /// Gets the stock valuation report.
    /// </summary>
    Task<Result<StockValuationReportDto>> GetStockValuationReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the inventory aging report.
    /// </summary>
    Task<Result<InventoryAgingReportDto>> GetInventoryAgingReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the inventory movement report.
    /// </summary>
    Task<Result<InventoryMovementReportDto>> GetInventoryMovementReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the stock level report.
    /// </summary>
    Task<Result<StockLevelReportDto>> GetStockLevelReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the inventory turnover report.
    /// </summary>
    Task<Result<InventoryTurnoverReportDto>> GetInventoryTurnoverReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the purchase order status report.
    /// </summary>
    Task<Result<PurchaseOrderStatusReportDto>> GetPurchaseOrderStatusReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the stock transaction history report.
    /// </summary>
    Task<Result<StockTransactionHistoryReportDto>> GetStockTransactionHistoryReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the low stock report.
    /// </summary>
    Task<Result<LowStockReportDto>> GetLowStockReportAsync(
        ReportParametersDto parameters,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the batch expiry report.
    /// </summary>
    Task<Result<ExpiryBatchReportDto>> GetBatchExpiryReportAsync(
        ExpiryBatchReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the waste and spoilage report.
    /// </summary>
    Task<Result<WasteSpoilageReportDto>> GetWasteSpoilageReportAsync(
        WasteSpoilageReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the stock count variance report.
    /// </summary>
    Task<Result<StockCountVarianceReportDto>> GetStockCountVarianceReportAsync(
        StockCountVarianceReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the consumption variance report (BOM standard issue vs actual).
    /// </summary>
    Task<Result<ConsumptionVarianceReportDto>> GetConsumptionVarianceReportAsync(
        ConsumptionVarianceReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the supplier unit cost history from PO items.
    /// </summary>
    Task<Result<SupplierPriceHistoryReportDto>> GetSupplierPriceHistoryReportAsync(
        SupplierPriceHistoryReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the stock adjustment register report.
    /// </summary>
    Task<Result<StockAdjustmentRegisterReportDto>> GetStockAdjustmentRegisterReportAsync(
        StockAdjustmentRegisterReportRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Exports a report to the specified format.
    /// </summary>
    Task<Result<byte[]>> ExportReportAsync(
        string reportType,
        ReportParametersDto parameters,
        string format = "pdf",
        CancellationToken cancellationToken = default);
}
