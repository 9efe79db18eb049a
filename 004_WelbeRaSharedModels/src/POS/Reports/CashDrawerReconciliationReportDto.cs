/*
 * Carries a cash drawer reconciliation for one branch over a date range: period totals for each
 * kind of cash movement, expected against actual closing cash, counts of drawers by variance
 * outcome, and per-drawer rows in Drawers. Every member is a plain settable property with no
 * logic, so the variances and the overage, shortage and balanced counts are all filled in by
 * whatever builds the report. Nothing here keeps the totals consistent with the rows. Strings
 * default to empty and lists to new empty lists, so a fresh instance has no null members apart
 * from the nullable ones.
 */
using WelbeRa.Shared.Models.POS.CashDrawers;

namespace WelbeRa.Shared.Models.POS.Reports;

public class CashDrawerReconciliationReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public string BranchName { get; set; } = string.Empty;

    // Summary
    public decimal TotalOpeningCash { get; set; }
    public decimal TotalCashSales { get; set; }
    public decimal TotalCashRefunds { get; set; }
    public decimal TotalCashDrops { get; set; }
    public decimal TotalCashPickups { get; set; }
    public decimal TotalPaidIn { get; set; }
    public decimal TotalPaidOut { get; set; }

    // Expected vs Actual
    public decimal ExpectedClosingCash { get; set; }
    public decimal ActualClosingCash { get; set; }
    public decimal TotalVariance { get; set; }
    /// <summary>
    /// These are three separate counters, and nothing here makes them add up to Drawers.Count.
    /// </summary>
    public int DrawersWithOverage { get; set; }
    public int DrawersWithShortage { get; set; }
    public int DrawersBalanced { get; set; }

    // Detailed drawer information
    public List<CashDrawerDetailDto> Drawers { get; set; } = new();

    // Transaction breakdown
    public List<CashTransactionSummaryDto> Transactions { get; set; } = new();
    public decimal TotalOverage { get; set; }
    public decimal TotalShortage { get; set; }
}

public class CashDrawerDetailDto
{
    public Guid DrawerId { get; set; }
    public int DrawerNumber { get; set; }
    public string DrawerName { get; set; } = string.Empty;
    /// <summary>
    /// This is nullable, so a drawer row can have no employee, while EmployeeName still defaults to
    /// an empty string rather than null.
    /// </summary>
    public Guid? EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    public string ShiftNumber { get; set; } = string.Empty;
    public DateTime OpenedAt { get; set; }
    /// <summary>
    /// Unlike OpenedAt, this is nullable, so a row can lack a close time.
    /// </summary>
    public DateTime? ClosedAt { get; set; }
    public decimal OpeningAmount { get; set; }
    public decimal CashSales { get; set; }
    public decimal CashRefunds { get; set; }
    public decimal CashDrops { get; set; }
    public decimal CashPickups { get; set; }
    public decimal PaidIn { get; set; }
    public decimal PaidOut { get; set; }
    public decimal ExpectedAmount { get; set; }
    public decimal ActualAmount { get; set; }
    public decimal Variance { get; set; }
    public string Status { get; set; } = string.Empty;
    public string VarianceStatus { get; set; } = string.Empty;
}
