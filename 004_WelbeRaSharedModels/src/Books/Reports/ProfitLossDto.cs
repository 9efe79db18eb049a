/*
 * Reports sales and expenses for a period, optionally for one branch, with expenses split by
 * category.
 */
namespace WelbeRa.Shared.Models.Books.Reports;

public class ProfitLossDto
{
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public Guid? BranchId { get; set; }
    public decimal TotalSales { get; set; }
    public decimal CashSales { get; set; }
    public decimal WamdSales { get; set; }
    public decimal KeetaSales { get; set; }
    public decimal? CashShortOver { get; set; }
    public int UncountedDays { get; set; }
    public decimal TotalExpenses { get; set; }
    public List<ExpenseCategoryBreakdownDto> ExpensesByCategory { get; set; } = [];
    /// <summary>
    /// Computed on each read rather than stored, so it follows any change to the totals; for
    /// example, sales of 1,500 and expenses of 400 give 1,100.
    /// </summary>
    public decimal Profit => TotalSales - TotalExpenses;
}

public class ExpenseCategoryBreakdownDto
{
    public Guid CategoryId { get; set; }
    public string? CategoryName { get; set; }
    public decimal Amount { get; set; }
    public int EntryCount { get; set; }
}
