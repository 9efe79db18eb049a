/*
 * Describes a product or variant whose stock in a warehouse is low; the derived figures are worked
 * out from CurrentQuantity and ReorderPoint when read, and the shortfall is floored at zero.
 */
using System;

namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class LowStockAlertDto
    {
        public Guid? ProductId { get; set; }
        public Guid? ProductVariantId { get; set; }
        public bool IsVariantTracked { get; set; }
        public string? ProductName { get; set; }
        public string? ProductCode { get; set; }
        public string? VariantName { get; set; }
        public string? VariantCode { get; set; }
        public Guid WarehouseId { get; set; }
        public string? WarehouseName { get; set; }
        public string? WarehouseCode { get; set; }
        public decimal CurrentQuantity { get; set; }
        public decimal AvailableQuantity { get; set; }
        public decimal ReorderPoint { get; set; }
        public decimal MaximumQuantity { get; set; }
        public int AlertLevel { get; set; }
        public string AlertLevelDisplay { get; set; }
        
        // Helper properties
        public decimal QuantityBelowReorderPoint => ReorderPoint > CurrentQuantity ? ReorderPoint - CurrentQuantity : 0;
        /// <summary>
        /// Zero and any negative CurrentQuantity both count as out of stock.
        /// </summary>
        public bool IsOutOfStock => CurrentQuantity <= 0;
        /// <summary>
        /// Critical at half the reorder point or below: with ReorderPoint 20, a CurrentQuantity of
        /// 10 is critical and 11 is not; with ReorderPoint 0 only zero or negative stock qualifies.
        /// </summary>
        public bool IsCritical => CurrentQuantity <= (ReorderPoint * 0.5m);
    }
}
