namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// Starts a refund against an order.
/// </summary>
public class CreateRefundTransactionRequest
{
}
