namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// Takings of one payment method over the report's period.
/// </summary>
public class PaymentMethodSummaryDto
{
    public string PaymentMethodName { get; set; } = string.Empty;
    public int TransactionCount { get; set; }
    public decimal TotalAmount { get; set; }
}
