using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    using System;
using System.Linq;

/// <summary>
/// One line item in a stock count — one product at one warehouse,
/// with system quantity, counted quantity, and calculated variance.
/// </summary>
public class StockCountItemDto : AuditableDto
    {
        public Guid StockCountId { get; set; }
        public Guid? ProductId { get; set; }
        public string? ProductName { get; set; }
        public string? ProductSku { get; set; }

        /// <summary>
        /// ProductVariant ID if this count was done at variant level.
        /// When populated, this is authoritative; ProductId may be null or a generic UnVariantedProduct.
        /// </summary>
        public Guid? ProductVariantId { get; set; }

        /// <summary>
        /// Display name for the variant (e.g., "Color: Red, Size: Small").
        /// </summary>
        public string? VariantName { get; set; }

        /// <summary>
        /// SKU of the variant.
        /// </summary>
        public string? VariantSku { get; set; }

        /// <summary>
        /// Display name: uses VariantName if available, falls back to ProductName.
        /// </summary>
        public string DisplayName => !string.IsNullOrEmpty(VariantName) ? VariantName : ProductName ?? "Unknown";

        /// <summary>
        /// Display SKU: uses VariantSku if available, falls back to ProductSku.
        /// </summary>
        public string DisplaySku => !string.IsNullOrEmpty(VariantSku) ? VariantSku : ProductSku ?? string.Empty;

        /// <summary>
        /// True if this item was counted at variant level (recommended).
        /// </summary>
        public bool IsVariantTracked => ProductVariantId.HasValue;

        public Guid? BinId { get; set; }
        public string? BinCode { get; set; }
        public Guid? BatchId { get; set; }
        public string? BatchNumber { get; set; }

        /// <summary>
        /// Stock quantity in the system at the time this count was created.
        /// Snapshotted so variance can be calculated even if stock changes later.
        /// </summary>
        public decimal SystemQuantity { get; set; }

        /// <summary>
        /// Physical quantity entered by the counter.
        /// Null until the counter submits their count.
        /// </summary>
        public decimal? CountedQuantity { get; set; }

        /// <summary>
        /// CountedQuantity minus SystemQuantity.
        /// Positive means more in physical location than in system.
        /// Negative means less physical than system (shrinkage/loss).
        /// </summary>
        public decimal Variance { get; set; }

        /// <summary>
        /// Unit cost valuation from system at time of count.
        /// </summary>
        public decimal UnitCost { get; set; }

        /// <summary>
        /// Monetary value of this specific variance: Variance * UnitCost.
        /// Drives approval threshold decisions.
        /// </summary>
        public decimal VarianceValue { get; set; }

        public Guid? CountedBy { get; set; }
        public string? CountedByName { get; set; }
        /// <summary>
        /// CountedAt, not CountedQuantity, marks an item as counted in IsCounted and the
        /// StockCountDto totals.
        /// </summary>
        public DateTime? CountedAt { get; set; }
        public string? CountNotes { get; set; }

        /// <summary>
        /// How many times this item has been counted across recounts.
        /// 1 = first count. 2 = recount. Useful for showing recount history.
        /// </summary>
        public int CountAttempt { get; set; } = 1;

        /// <summary>
        /// Quantity from the previous count attempt, if this is a recount.
        /// Shows the counter what they previously reported so they can
        /// decide if they want to change it.
        /// </summary>
        public decimal? PreviousCountedQuantity { get; set; }

        /// <summary>
        /// True if this product has been physically counted.
        /// </summary>
        public bool IsCounted => CountedAt.HasValue;

        /// <summary>
        /// True if counted quantity differs from system quantity.
        /// </summary>
        public bool HasVariance => Variance != 0;

        /// <summary>
        /// True if variance is a positive number (surplus).
        /// </summary>
        public bool IsPositiveVariance => Variance > 0;

        /// <summary>
        /// Percentage variance relative to system quantity.
        /// 0 if system quantity is zero (cannot divide by zero).
        /// </summary>
        public decimal VariancePercentage => SystemQuantity != 0
            ? Math.Round(Variance / SystemQuantity * 100, 2)
            : CountedQuantity.HasValue && CountedQuantity.Value != 0 ? 100 : 0;
    }
}
