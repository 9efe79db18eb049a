/*
 * Exposes the inventory reports as typed GET calls, one per report route, plus a file export.
 * Eight reports take the shared ReportParametersDto, and the rest each take a request type
 * specific to that report. Either object is passed whole as the query argument to
 * IApiClient.GetAsync, wrapped in a lambda for ExecuteApiCall, and returned as a Result of the
 * report DTO. Only the export builds its own query object from the shared parameters, and it
 * returns raw bytes instead of a DTO.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Reports;

namespace WelbeRa.Sdk.Services.Inventory
{
    public class InventoryReportClient(IApiClient apiClient) : BaseSdkClient, IInventoryReportClient
    {
        /// <summary>
        /// A null apiClient throws ArgumentNullException when the client is constructed, not on the
        /// first report call.
        /// </summary>
        private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        private const string BaseUrl = "api/inventory/reports";
        
        /// <summary>
        /// This method and the seven after it share the ReportParametersDto shape and differ only
        /// in route segment and response type.
        /// </summary>
        public Task<Result<StockValuationReportDto>> GetStockValuationReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<StockValuationReportDto>($"api/inventory/reports/stock-valuation", parameters, cancellationToken));
        }
        
        public Task<Result<InventoryAgingReportDto>> GetInventoryAgingReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<InventoryAgingReportDto>($"api/inventory/reports/inventory-aging", parameters, cancellationToken));
        }
        
        public Task<Result<InventoryMovementReportDto>> GetInventoryMovementReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<InventoryMovementReportDto>($"api/inventory/reports/inventory-movement", parameters, cancellationToken));
        }
        
        public Task<Result<StockLevelReportDto>> GetStockLevelReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<StockLevelReportDto>($"api/inventory/reports/stock-level", parameters, cancellationToken));
        }
        
        public Task<Result<InventoryTurnoverReportDto>> GetInventoryTurnoverReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<InventoryTurnoverReportDto>($"api/inventory/reports/inventory-turnover", parameters, cancellationToken));
        }
        
        public Task<Result<PurchaseOrderStatusReportDto>> GetPurchaseOrderStatusReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<PurchaseOrderStatusReportDto>($"api/inventory/reports/purchase-order-status", parameters, cancellationToken));
        }
        
        public Task<Result<StockTransactionHistoryReportDto>> GetStockTransactionHistoryReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<StockTransactionHistoryReportDto>($"api/inventory/reports/stock-transaction-history", parameters, cancellationToken));
        }
        
        public Task<Result<LowStockReportDto>> GetLowStockReportAsync(ReportParametersDto parameters, CancellationToken cancellationToken = default)
        {
            // This route ends in low-stock-report, while the other report segments leave out the
            // word report.
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<LowStockReportDto>($"api/inventory/reports/low-stock-report", parameters, cancellationToken));
        }
        
        /// <summary>
        /// From here on, each report takes its own request type, which is sent as the query
        /// argument in the same way as the shared parameters.
        /// </summary>
        public Task<Result<ExpiryBatchReportDto>> GetBatchExpiryReportAsync(ExpiryBatchReportRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<ExpiryBatchReportDto>($"api/inventory/reports/batch-expiry", request, cancellationToken));
        }
        
        public Task<Result<WasteSpoilageReportDto>> GetWasteSpoilageReportAsync(WasteSpoilageReportRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<WasteSpoilageReportDto>($"api/inventory/reports/waste-spoilage", request, cancellationToken));
        }
        
        public Task<Result<StockCountVarianceReportDto>> GetStockCountVarianceReportAsync(StockCountVarianceReportRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<StockCountVarianceReportDto>($"api/inventory/reports/stock-count-variance", request, cancellationToken));
        }
        
        public Task<Result<ConsumptionVarianceReportDto>> GetConsumptionVarianceReportAsync(ConsumptionVarianceReportRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<ConsumptionVarianceReportDto>($"api/inventory/reports/consumption-variance", request, cancellationToken));
        }
        
        public Task<Result<SupplierPriceHistoryReportDto>> GetSupplierPriceHistoryReportAsync(SupplierPriceHistoryReportRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<SupplierPriceHistoryReportDto>($"api/inventory/reports/supplier-price-history", request, cancellationToken));
        }
        
        public Task<Result<StockAdjustmentRegisterReportDto>> GetStockAdjustmentRegisterReportAsync(StockAdjustmentRegisterReportRequest request, CancellationToken cancellationToken = default)
        {
            // The route segment is stock-adjustments, not stock-adjustment-register as the method
            // and DTO names suggest.
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<StockAdjustmentRegisterReportDto>($"api/inventory/reports/stock-adjustments", request, cancellationToken));
        }
        
        // Export
        public Task<Result<byte[]>> ExportReportAsync(string reportType, ReportParametersDto parameters, string format = "pdf", CancellationToken cancellationToken = default)
        {
            // Only the listed fields of parameters are copied, under camel-case names, with format
            // added, so any other field of ReportParametersDto is not sent with an export. These
            // fields are read here, before the lambda is built, so parameters must not be null: a
            // null throws NullReferenceException at once rather than inside ExecuteApiCall.
            var exportParams = new
            {
                format,
                sortBy = parameters.SortBy,
                sortDescending = parameters.SortDescending,
                startDate = parameters.StartDate,
                endDate = parameters.EndDate,
                productId = parameters.ProductId,
                productCategoryId = parameters.ProductCategoryId,
                warehouseId = parameters.WarehouseId,
                includeInactiveProducts = parameters.IncludeInactiveProducts,
                tenantId = parameters.TenantId
            };
            
            // reportType becomes a path segment as given, e.g. "stock-valuation" with the default
            // format requests api/inventory/reports/export/stock-valuation with format "pdf", and
            // the response is read as byte[].
            return ExecuteApiCall(() => 
                _apiClient.GetAsync<byte[]>($"api/inventory/reports/export/{reportType}", exportParams, cancellationToken));
        }
    }
}
