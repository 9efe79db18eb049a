/*
 * Carries one batch's expiry warning for a product or variant in a warehouse, and works out its
 * day counts from the calendar date of ExpiryDate against today's UTC date each time they are
 * read.
 */
using System;

namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class ExpiryAlertDto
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
        public Guid BatchId { get; set; }
        public string? BatchNumber { get; set; }
        public DateTime ExpiryDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal? EstimatedValue { get; set; }
        public int AlertLevel { get; set; }
        public string AlertLevelDisplay { get; set; }
        
        // Helper properties
        public int DaysUntilExpiry => (ExpiryDate.Date - DateTime.UtcNow.Date).Days;
        /// <summary>
        /// Only calendar dates are compared, so a batch expiring today is not yet expired;
        /// DaysUntilExpiry is then 0 and turns negative afterwards.
        /// </summary>
        public bool IsExpired => ExpiryDate.Date < DateTime.UtcNow.Date;
        /// <summary>
        /// True from 0 to 7 days ahead; for example, an ExpiryDate three days after today gives 3
        /// and counts as expiring soon.
        /// </summary>
        public bool IsExpiringSoon => DaysUntilExpiry <= 7 && !IsExpired;
    }
}
