using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.StockCounts;

// ── Summary / list ────────────────────────────────────────
/// <summary>
/// Full stock count record including all line items.
/// Used for count detail view, progress tracking, and approval review.
/// </summary>
public class StockCountDto: AuditableDto
{
    /// <summary>
    /// Header and line items of one count. The variance totals and VariancePercentage are supplied
    /// by the producer rather than derived from Items here.
    /// </summary>
    public string CountNumber { get; set; } = null!;
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; } = null!;
    public string WarehouseCode { get; set; } = null!;
    public int CountType { get; set; }
    public string CountTypeDisplay { get; set; } = null!;
    public int VisibilityMode { get; set; }
    public string VisibilityModeDisplay { get; set; } = null!;
    public int Status { get; set; }
    public string StatusDisplay { get; set; } = null!;
    public DateTime? ScheduledDate { get; set; }
    public DateTime? StartedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public decimal TotalSystemValue { get; set; }
    public decimal TotalCountedValue { get; set; }
    public decimal TotalVarianceValue { get; set; }
    public decimal VariancePercentage { get; set; }
    public Guid? ApprovedBy { get; set; }
    public string? ApprovedByName { get; set; }
    public DateTime? ApprovedAt { get; set; }
    public string? ApprovalNotes { get; set; }
    public Guid? RejectedBy { get; set; }
    public string? RejectedByName { get; set; }
    public DateTime? RejectedAt { get; set; }
    public string? RejectionReason { get; set; }
    public Guid? PostedBy { get; set; }
    public string? PostedByName { get; set; }
    public DateTime? PostedAt { get; set; }
    public Guid? CategoryId { get; set; }
    public string? CategoryName { get; set; }
    public Guid? BinId { get; set; }
    public string? BinCode { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }

    // ── Line items ────────────────────────────────────────

    /// <summary>
    /// All line items in this count.
    /// </summary>
    public List<StockCountItemDto> Items { get; set; } = [];

    // ── Computed convenience properties ───────────────────

    /// <summary>
    /// Total number of distinct products in this count.
    /// </summary>
    public int TotalItemsCount => Items.Count;

    /// <summary>
    /// Number of products that have been physically counted.
    /// </summary>
    public int CountedItemsCount => Items.Count(i => i.CountedAt.HasValue);

    /// <summary>
    /// Number of products not yet counted.
    /// </summary>
    public int PendingItemsCount => Items.Count(i => !i.CountedAt.HasValue);

    /// <summary>
    /// Count progress as a percentage (0-100).
    /// </summary>
    public decimal CountProgress => TotalItemsCount > 0
        ? Math.Round((decimal)CountedItemsCount / TotalItemsCount * 100, 1)
        : 0;

    /// <summary>
    /// True if this count has any variance (counted ≠ system).
    /// </summary>
    public bool HasVariance => TotalVarianceValue != 0;

    /// <summary>
    /// True if variance is positive (more inventory than expected).
    /// </summary>
    public bool IsPositiveVariance => TotalVarianceValue > 0;
}
