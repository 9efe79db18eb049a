/*
 * Carries item and category sales for a branch over a date range as two independent lists.
 */
namespace WelbeRa.Shared.Models.POS.Reports;

public class ItemSalesReportDto
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid BranchId { get; set; }
    public List<ItemSalesDetailDto> Items { get; set; } = new();
    public List<CategorySalesDetailDto> Categories { get; set; } = new();
}

public class CategorySalesDetailDto
{
    public Guid CategoryId { get; set; }
    public string CategoryName { get; set; } = string.Empty;
    public int ItemCount { get; set; }
    public int QuantitySold { get; set; }
    public decimal TotalSales { get; set; }
    /// <summary>
    /// This is a stored share of the total, and nothing here checks that the categories' values add
    /// up.
    /// </summary>
    public decimal PercentageOfTotal { get; set; }
}
