namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// An expense paid in cash straight from a drawer.
/// </summary>
public class RecordDirectExpenseRequest
{
    public Guid CashDrawerId { get; set; }
    public Guid ExpenseCategoryId { get; set; }
    public decimal Amount { get; set; }
    public string Description { get; set; } = string.Empty;
    public string? VendorName { get; set; }
    public string? ReceiptNumber { get; set; }
    public string? Notes { get; set; }
}
