/*
 * Holds a per-staff performance list for a branch over a date range, covering sales, tips, hours
 * and voids.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class StaffPerformanceReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public List<StaffPerformanceItemDto> Staff { get; set; } = new();
}

public class StaffPerformanceItemDto
{
    public Guid EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    public int OrdersServed { get; set; }
    public decimal TotalSales { get; set; }
    public decimal AverageOrderValue { get; set; }
    public decimal TotalTips { get; set; }
    /// <summary>
    /// Hours are a double here, while EmployeePerformanceDto uses a decimal HoursWorked, so
    /// combining the two needs a cast.
    /// </summary>
    public double TotalHoursWorked { get; set; }
    public decimal SalesPerHour { get; set; }
    public int VoidCount { get; set; }
    public decimal VoidAmount { get; set; }
}
