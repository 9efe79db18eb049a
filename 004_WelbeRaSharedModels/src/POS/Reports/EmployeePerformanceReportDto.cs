/*
 * Holds a per-employee performance table for one branch over a date range, with one
 * EmployeePerformanceDto per employee in Employees.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class EmployeePerformanceReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public List<EmployeePerformanceDto> Employees { get; set; } = new();
}

public class EmployeePerformanceDto
{
    public Guid EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    public int OrdersServed { get; set; }
    public decimal TotalSales { get; set; }
    public decimal AverageSalePerOrder { get; set; }
    public decimal HoursWorked { get; set; }
    public decimal SalesPerHour { get; set; }
    public decimal TotalTips { get; set; }
    public decimal AverageTipPerOrder { get; set; }
    /// <summary>
    /// Rank is a stored int. The producer sets both the list order and the ranking, so sorting
    /// Employees does not update it.
    /// </summary>
    public int Rank { get; set; }
}
