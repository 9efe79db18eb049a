/*
 * Records one generated stock alert for history views: its type and level, the product, variant,
 * warehouse and optional batch it concerns, the quantity against its threshold, how email delivery
 * went and how it was resolved, with audit fields from AuditableDto.
 */
using System;
using WelbeRa.Shared.Models.Base;
namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class StockAlertHistoryDto : AuditableDto
    {
        public int AlertType { get; set; }
        public string AlertTypeDisplay { get; set; }
        public int AlertLevel { get; set; }
        public string AlertLevelDisplay { get; set; }
        public string AlertMessage { get; set; }
        public Guid? ProductId { get; set; }
        public string? ProductName { get; set; }
        public string? ProductCode { get; set; }
        public Guid? ProductVariantId { get; set; }
        public string? VariantName { get; set; }
        public string? VariantCode { get; set; }
        public bool IsVariantTracked { get; set; }
        public Guid WarehouseId { get; set; }
        public string? WarehouseName { get; set; }
        public string? WarehouseCode { get; set; }
        /// <summary>
        /// Nullable here, unlike in ExpiryAlertDto, so a row can carry no batch or expiry date.
        /// </summary>
        public Guid? BatchId { get; set; }
        public string? BatchNumber { get; set; }
        public decimal CurrentQuantity { get; set; }
        public decimal ThresholdQuantity { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime AlertGeneratedAt { get; set; }
        /// <summary>
        /// WasEmailSent, EmailSentAt, SentToEmails and EmailError together record delivery; the
        /// addresses are held as a single string, not a list.
        /// </summary>
        public bool WasEmailSent { get; set; }
        public DateTime? EmailSentAt { get; set; }
        public string? SentToEmails { get; set; }
        public string? EmailError { get; set; }
        public bool IsResolved { get; set; }
        public DateTime? ResolvedAt { get; set; }
        public Guid? ResolvedBy { get; set; }
        public string? ResolvedByName { get; set; }
        public string? ResolutionNotes { get; set; }
    }
}
