using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.Inventory.SupplierReturns;

/// <summary>
/// Paging and filter options for listing supplier return records.
/// </summary>
public class SupplierReturnFilterRequest : PaginationRequest
{
    public string? SearchTerm { get; set; }
    public int? Status { get; set; }
    public Guid? SupplierId { get; set; }
    public Guid? WarehouseId { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
}
