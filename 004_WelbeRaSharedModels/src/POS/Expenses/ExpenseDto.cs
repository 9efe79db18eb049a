using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// A recorded expense, paid from a drawer in cash or owed to a supplier on credit.
/// </summary>
public class ExpenseDto
{
    public string? ReferenceNumber { get; set; }
    public string Description { get; set; } = string.Empty;
    public string? CategoryName { get; set; }
    public string? VendorName { get; set; }
    public decimal Amount { get; set; }
    public ExpensePaymentType PaymentType { get; set; }
    public DateTime CreatedOn { get; set; }
}
