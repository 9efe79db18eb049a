/*
 * Nests a staff pay report in three levels: the report holds totals for a date range and a list of
 * people, and each person holds totals, a payment count and their payment lines.
 */
namespace WelbeRa.Shared.Models.Books.Expenses;

public class StaffPayReportDto
{
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal TotalHours { get; set; }
    public List<StaffPayPersonDto> People { get; set; } = [];
}

public class StaffPayPersonDto
{
    public Guid UserId { get; set; }
    public string? Name { get; set; }
    public bool IsStaffOnly { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal TotalHours { get; set; }
    public int PaymentCount { get; set; }
    public List<StaffPaymentLineDto> Payments { get; set; } = [];
}

public class StaffPaymentLineDto
{
    public Guid ExpenseId { get; set; }
    public DateTime EntryDate { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Nullable, so a line may carry an amount with no hours recorded.
    /// </summary>
    public decimal? Hours { get; set; }
    public string? CategoryName { get; set; }
    public string? Description { get; set; }
    public Guid? BranchId { get; set; }
}
