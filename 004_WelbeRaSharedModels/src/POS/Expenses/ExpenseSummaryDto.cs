namespace WelbeRa.Shared.Models.POS.Expenses;

/// <summary>
/// Expense totals for one day, optionally for one branch.
/// </summary>
public class ExpenseSummaryDto
{
    public decimal TotalCashExpenses { get; set; }
    public decimal TotalCreditExpenses { get; set; }
    public decimal OpenAdvancesTotal { get; set; }
    public decimal TotalExpenses { get; set; }
    public int TotalCount { get; set; }
}
