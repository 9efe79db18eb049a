using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.Inventory.StockCounts;

/// <summary>
/// The defaults and the limit on PageSize are documented only; this class does not clamp or reject
/// out-of-range values.
/// </summary>
public class StockCountFilterRequest
{
    /// <summary>Filter by warehouse ID</summary>
    public Guid? WarehouseId { get; set; }

    /// <summary>Filter by status: Draft=1, InProgress=2, Pending=3, Approved=4, Rejected=5</summary>
    public int? Status { get; set; }

    /// <summary>Filter by count type: Partial=1, Full=2</summary>
    public int? CountType { get; set; }

    /// <summary>Filter counts with scheduled date on or after this date</summary>
    public DateTime? FromDate { get; set; }

    /// <summary>Filter counts with scheduled date on or before this date</summary>
    public DateTime? ToDate { get; set; }

    /// <summary>Search term applied to count number and description</summary>
    public string? SearchTerm { get; set; }

    /// <summary>Page number (1-based, default 1)</summary>
    public int PageNumber { get; set; } = 1;

    /// <summary>Number of items per page (default 20, max 100)</summary>
    public int PageSize { get; set; } = 20;

    /// <summary>Field to sort by: CountNumber, ScheduledDate, TotalVariance, CreatedOn</summary>
    public string? SortBy { get; set; }

    /// <summary>Sort descending if true (default true)</summary>
    public bool SortDescending { get; set; } = true;
}
