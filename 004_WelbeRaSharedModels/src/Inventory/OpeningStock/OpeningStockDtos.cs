using WelbeRa.Shared.Contracts.Enums.Inventory;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.OpeningStock;

/// <summary>
/// Opening stock entry response DTO
/// </summary>
public class OpeningStockEntryDto : AuditableDto
{
    public string EntryNumber { get; set; } = null!;
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; } = null!;
    public string WarehouseCode { get; set; } = null!;
    public int Status { get; set; }
    public string StatusDisplay { get; set; } = null!;
    public DateTime EffectiveDate { get; set; }
    public int Reason { get; set; }
    public string ReasonDisplay { get; set; } = null!;
    public decimal TotalValue { get; set; }
    public Guid? PostedBy { get; set; }
    public string? PostedByName { get; set; }
    public DateTime? PostedAt { get; set; }
    public bool PostedToLedger { get; set; }
    public Guid? ReversedBy { get; set; }
    public string? ReversedByName { get; set; }
    public DateTime? ReversedAt { get; set; }
    public string? ReversalReason { get; set; }
    public string? Notes { get; set; }
    /// <summary>
    /// Counts the Lines list as loaded, so it is zero when the lines were not filled in.
    /// </summary>
    public int LineCount => Lines.Count;
    /// <summary>
    /// Only a Draft entry is editable; Posted and CanReverse read the same status, so a posted
    /// entry can be reversed and other states cannot.
    /// </summary>
    public bool IsEditable => Status == (int)OpeningStockStatus.Draft;
    public bool IsPosted => Status == (int)OpeningStockStatus.Posted;
    public bool CanReverse => Status == (int)OpeningStockStatus.Posted;

    public List<OpeningStockEntryLineDto> Lines { get; set; } = [];
}

/// <summary>
/// Opening stock entry line response DTO
/// </summary>
public class OpeningStockEntryLineDto : AuditableDto
{
    public Guid OpeningStockEntryId { get; set; }
    public Guid ProductVariantId { get; set; }
    public string ProductName { get; set; } = null!;
    public string ProductCode { get; set; } = null!;
    public string VariantName { get; set; } = null!;
    public decimal Quantity { get; set; }
    public string BaseUnitOfMeasureCode { get; set; } = null!;
    public decimal UnitCost { get; set; }
    public decimal LineValue { get; set; }
    public string? Notes { get; set; }
    public bool HasExistingHistory { get; set; }
}

/// <summary>
/// Request to create a new opening stock entry
/// </summary>
public class CreateOpeningStockEntryRequest
{
    /// <summary>
    /// The warehouse where the opening stock will be recorded
    /// </summary>
    public Guid WarehouseId { get; set; }

    /// <summary>
    /// The date when the opening balance is valid (typically fiscal year start)
    /// </summary>
    public DateTime EffectiveDate { get; set; }

    /// <summary>
    /// Reason for opening stock entry
    /// </summary>
    public int Reason { get; set; }

    /// <summary>
    /// Optional notes
    /// </summary>
    public string? Notes { get; set; }

    /// <summary>
    /// List of product variants and quantities
    /// </summary>
    public List<OpeningStockLineRequest> Lines { get; set; } = [];
}

/// <summary>
/// Request to update an existing opening stock entry
/// </summary>
public class UpdateOpeningStockEntryRequest
{
    /// <summary>
    /// The date when the opening balance is valid
    /// </summary>
    public DateTime EffectiveDate { get; set; }

    /// <summary>
    /// Reason for opening stock entry
    /// </summary>
    public int Reason { get; set; }

    /// <summary>
    /// Optional notes
    /// </summary>
    public string? Notes { get; set; }
}

/// <summary>
/// Request to add a line to an opening stock entry
/// </summary>
public class OpeningStockLineRequest
{
    /// <summary>
    /// The product variant to add
    /// </summary>
    public Guid ProductVariantId { get; set; }

    /// <summary>
    /// Quantity to record
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// Unit cost for this item
    /// </summary>
    public decimal UnitCost { get; set; }

    /// <summary>
    /// Optional notes for this line
    /// </summary>
    public string? Notes { get; set; }
}

/// <summary>
/// Request to update an opening stock line
/// </summary>
public class UpdateOpeningStockLineRequest
{
    /// <summary>
    /// Updated quantity
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// Updated unit cost
    /// </summary>
    public decimal UnitCost { get; set; }

    /// <summary>
    /// Optional notes
    /// </summary>
    public string? Notes { get; set; }
}

/// <summary>
/// Request to reverse a posted opening stock entry
/// </summary>
public class ReverseOpeningStockEntryRequest
{
    /// <summary>
    /// Reason for reversal
    /// </summary>
    public string Reason { get; set; } = null!;
}

/// <summary>
/// Filter request for opening stock entries
/// </summary>
public class OpeningStockEntryFilterRequest
{
    /// <summary>
    /// Filter by warehouse
    /// </summary>
    public Guid? WarehouseId { get; set; }

    /// <summary>
    /// Filter by status
    /// </summary>
    public int? Status { get; set; }

    /// <summary>
    /// Filter by reason
    /// </summary>
    public int? Reason { get; set; }

    /// <summary>
    /// Filter by date range - from
    /// </summary>
    public DateTime? FromDate { get; set; }

    /// <summary>
    /// Filter by date range - to
    /// </summary>
    public DateTime? ToDate { get; set; }

    /// <summary>
    /// Search term for entry number or notes
    /// </summary>
    public string? SearchTerm { get; set; }

    /// <summary>
    /// Page number for pagination
    /// </summary>
    public int PageNumber { get; set; } = 1;

    /// <summary>
    /// Page size for pagination
    /// </summary>
    public int PageSize { get; set; } = 20;

    /// <summary>
    /// Sort field
    /// </summary>
    public string? SortBy { get; set; }

    /// <summary>
    /// Sort direction
    /// </summary>
    public bool SortDescending { get; set; } = true;
}
