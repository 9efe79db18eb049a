/*
 * Holds one order type's sales total and order count, with no logic of its own.
 */
namespace WelbeRa.App.Shared.Models
{
    public class OrderTypeSalesDto
    {
        public string OrderType { get; set; } = string.Empty;
        public decimal TotalSales { get; set; }
        public int OrderCount { get; set; }
    }
}
