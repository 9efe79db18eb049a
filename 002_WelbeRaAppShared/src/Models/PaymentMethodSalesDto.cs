/*
 * Holds the total amount and transaction count for one payment method, with no logic.
 */
namespace WelbeRa.App.Shared.Models
{
    public class PaymentMethodSalesDto
    {
        public string PaymentMethodName { get; set; } = string.Empty;
        public decimal TotalAmount { get; set; }
        public int TransactionCount { get; set; }
    }
}
