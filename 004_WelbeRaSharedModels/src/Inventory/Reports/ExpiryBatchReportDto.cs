/*
 * Defines an expiry and batch-risk report together with the request that drives it.
 * ExpiryBatchReportRequest carries the optional filters and sort choice. ExpiryBatchReportDto
 * returns summary counts and values per expiry window, then four lists: a status breakdown,
 * per-batch details, per-product risk rollups and a monthly timeline. The lists start empty and
 * the counters start at zero, so a report filled with no data still serialises as an empty but
 * non-null structure.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.Reports
{
    public class ExpiryBatchReportDto
    {
        /// <summary>
        /// Defaults to the UTC construction time, while StartDate and EndDate stay null when no
        /// window is given.
        /// </summary>
        public DateTime ReportDate { get; set; } = DateTime.UtcNow;
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        // Summary
        public int TotalBatches { get; set; }
        /// <summary>
        /// The counters are separate settable integers. Nothing here makes the expired and window
        /// buckets add up to TotalBatches, and whether the 7, 30 and 90 day buckets overlap depends
        /// on whoever fills them.
        /// </summary>
        public int ExpiredBatches { get; set; }
        public int ExpiringWithin7Days { get; set; }
        public int ExpiringWithin30Days { get; set; }
        public int ExpiringWithin90Days { get; set; }
        public int GoodBatches { get; set; }
        public int QuarantinedBatches { get; set; }
        /// <summary>
        /// Money totals paired with the counters above; they are plain decimals with no currency
        /// field.
        /// </summary>
        public decimal TotalValueAtRisk { get; set; }
        public decimal ExpiredValue { get; set; }
        public decimal ExpiringValue7Days { get; set; }
        public decimal ExpiringValue30Days { get; set; }
        public decimal ExpiringValue90Days { get; set; }

        // Breakdown
        public List<BatchStatusSummaryDto> StatusBreakdown { get; set; } = new();

        // Detailed batches
        public List<BatchExpiryDetailDto> BatchDetails { get; set; } = new();

        // Product-level summary
        public List<ProductExpiryRiskDto> ProductExpiryRisks { get; set; } = new();

        // Monthly expiry projection
        public List<ExpiryTimelineDto> ExpiryTimeline { get; set; } = new();
    }

    /// <summary>
    /// One row per status label with its count, value and share; Status is nullable, so a row can
    /// have no label.
    /// </summary>
    public class BatchStatusSummaryDto
    {
        public string? Status { get; set; }
        public int Count { get; set; }
        public decimal TotalValue { get; set; }
        public decimal Percentage { get; set; }
    }


    public class BatchExpiryDetailDto
    {
        public Guid BatchId { get; set; }
        public string? BatchNumber { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductVariantId { get; set; }
        public string? ProductName { get; set; }
        public string? VariantName { get; set; }
        public string? SKU { get; set; }
        public DateTime? ManufactureDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        /// <summary>
        /// A signed integer, so a batch past expiry can carry a negative count; it and IsExpired
        /// are set independently.
        /// </summary>
        public int DaysUntilExpiry { get; set; }
        public bool IsExpired { get; set; }
        public decimal QuantityOnHand { get; set; }
        public string? UnitOfMeasure { get; set; }
        public decimal UnitCost { get; set; }
        public decimal TotalValue { get; set; }
        public string? QualityStatus { get; set; }
        public string? WarehouseName { get; set; }
        public string? ExpiryRiskLevel { get; set; } // "Expired", "Critical", "High", "Medium", "Low"
        public string? Notes { get; set; }
    }

    /// <summary>
    /// A per-product rollup keyed by a non-nullable ProductId, whereas BatchExpiryDetailDto allows
    /// both ProductId and ProductVariantId to be null.
    /// </summary>
    public class ProductExpiryRiskDto
    {
        public Guid ProductId { get; set; }
        public string? ProductName { get; set; }
        public string? SKU { get; set; }
        public string? CategoryName { get; set; }
        public int TotalBatches { get; set; }
        public int ExpiredBatches { get; set; }
        public int ExpiringBatches { get; set; }
        public decimal TotalQuantityExpired { get; set; }
        public decimal TotalQuantityExpiring { get; set; }
        public decimal ExpiredValue { get; set; }
        public decimal ExpiringValue { get; set; }
        public DateTime? NearestExpiryDate { get; set; }
        public string? RiskLevel { get; set; }
    }

    /// <summary>
    /// Every Guid filter and QualityStatus is nullable, so a caller can leave any of them out.
    /// </summary>
    public class ExpiryBatchReportRequest
    {
        public string? TenantId { get; set; }
        public Guid? WarehouseId { get; set; }
        public Guid? ProductCategoryId { get; set; }
        public Guid? ProductId { get; set; }
        /// <summary>
        /// Nullable with an initializer of 90, so a new or deserialised request uses 90 unless the
        /// caller sends another number or an explicit null.
        /// </summary>
        public int? ExpiryDaysThreshold { get; set; } = 90;
        public string? QualityStatus { get; set; }
        /// <summary>
        /// Both flags default to true when they are omitted from the payload.
        /// </summary>
        public bool IncludeExpired { get; set; } = true;
        public bool IncludeDetails { get; set; } = true;
        /// <summary>
        /// A free-form string that is not checked against property names here; SortDescending
        /// starts false.
        /// </summary>
        public string SortBy { get; set; } = "ExpiryDate";
        public bool SortDescending { get; set; } = false;
    }
}
