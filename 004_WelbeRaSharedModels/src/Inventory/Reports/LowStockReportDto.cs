/*
 * Carries a low stock report: shared filters, a list of stock items with their thresholds, and two
 * counts. Each item pairs on-hand quantity with reorder point, minimum level and reorder quantity,
 * then adds supplier, lead time and open purchase order details.
 */
using System;
using System.Collections.Generic;


namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class LowStockReportDto
    {
        public DateTime GeneratedOn { get; set; } = DateTime.UtcNow;
        public string Title { get; set; } = "Low Stock Report";
        public ReportParametersDto Parameters { get; set; } = new();
        public List<LowStockItemDto> Items { get; set; } = new();
        /// <summary>
        /// These counts are set separately from Items, so they need not equal Items.Count.
        /// </summary>
        public int TotalLowStockItems { get; set; }
        public int TotalOutOfStockItems { get; set; }
    }
    public class LowStockItemDto
    {
        public Guid ProductId { get; set; }
        public string? ProductCode { get; set; }
        public string? ProductName { get; set; }
        public string? CategoryName { get; set; }
        public string? WarehouseName { get; set; }
        public decimal QuantityOnHand { get; set; }
        public decimal ReorderPoint { get; set; }
        public decimal MinimumStockLevel { get; set; }
        public decimal ReorderQuantity { get; set; }
        public string? StockStatus { get; set; }
        public string? UnitOfMeasure { get; set; }
        /// <summary>
        /// Stored as given; the type does not compute it from QuantityOnHand and ReorderPoint.
        /// </summary>
        public decimal PercentageBelowReorderPoint { get; set; }
        public string? PrimaryVendor { get; set; }
        public int TypicalLeadTimeDays { get; set; }
        public bool HasPendingPurchaseOrders { get; set; }
        public decimal QuantityOnOrder { get; set; }
        /// <summary>
        /// Nullable, and this type does not tie it to HasPendingPurchaseOrders or QuantityOnOrder.
        /// </summary>
        public DateTime? ExpectedNextDeliveryDate { get; set; }
    }
}
