namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// An expense owed to a supplier on credit; no cash leaves a drawer.
/// </summary>
public class RecordSupplierPayableRequest
{
    public Guid BranchId { get; set; }
    public Guid ExpenseCategoryId { get; set; }
    public decimal Amount { get; set; }
    public string Description { get; set; } = string.Empty;
    public string VendorName { get; set; } = string.Empty;
    public string? ReceiptNumber { get; set; }
    public string? Notes { get; set; }
}
