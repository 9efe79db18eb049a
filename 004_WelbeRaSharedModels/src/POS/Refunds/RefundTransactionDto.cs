namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// A refund against an order.
/// </summary>
public class RefundTransactionDto
{
}
