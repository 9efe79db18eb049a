/*
 * Breaks down voids, discounts and comps for a branch over a date range: counts, amounts and
 * percentages, plus lists by void reason, by discount type and by employee.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class VoidDiscountReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public int TotalVoids { get; set; }
    public decimal VoidAmount { get; set; }
    /// <summary>
    /// The percentages are stored, and the producer sets the base they are taken against.
    /// </summary>
    public decimal VoidPercentage { get; set; }
    public int TotalDiscounts { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPercentage { get; set; }
    public int TotalComps { get; set; }
    public decimal CompAmount { get; set; }
    public List<VoidReasonDto> VoidReasons { get; set; } = new();
    public List<DiscountTypeDto> DiscountTypes { get; set; } = new();
    public List<EmployeeVoidDto> EmployeeVoids { get; set; } = new();
}

public class DiscountTypeDto
{
    public string DiscountName { get; set; } = string.Empty;
    public int TimesApplied { get; set; }
    public decimal TotalAmount { get; set; }
}

public class EmployeeVoidDto
{
    public Guid EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    /// <summary>
    /// These are per-employee void figures, and nothing here checks that they add up to TotalVoids
    /// and VoidAmount.
    /// </summary>
    public int VoidCount { get; set; }
    public decimal VoidAmount { get; set; }
}
