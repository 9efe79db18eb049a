namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// Closes an open advance: what was spent is booked as an expense and the rest goes back to the drawer.
/// </summary>
public class SettleAdvanceRequest
{
    public decimal AmountSpent { get; set; }
    public Guid ExpenseCategoryId { get; set; }
    public string Description { get; set; } = string.Empty;
    public string? VendorName { get; set; }
    public string? ReceiptNumber { get; set; }
}
