/*
 * Carries a sales report: overall totals plus breakdowns by category, payment method and order
 * type.
 */
namespace WelbeRa.App.Shared.Models;

public class SalesReportDto
{
    public int TotalOrders { get; set; }
    public decimal TotalSales { get; set; }
    public decimal TotalTax { get; set; }
    public decimal TotalDiscounts { get; set; }
    /// <summary>
    /// Breakdown lists start empty rather than null, so an unfilled report simply has no rows.
    /// </summary>
    public List<CategorySalesDto> SalesByCategory { get; set; } = new();
    public List<PaymentMethodSalesDto> SalesByPaymentMethod { get; set; } = new();
    public List<OrderTypeSalesDto> SalesByOrderType { get; set; } = new();
}

public class CategorySalesDto
{
    public string CategoryName { get; set; } = string.Empty;
    public decimal TotalSales { get; set; }
    public int OrderCount { get; set; }
}
