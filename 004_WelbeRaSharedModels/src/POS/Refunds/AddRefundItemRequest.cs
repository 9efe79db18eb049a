namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// Adds an order line to a refund.
/// </summary>
public class AddRefundItemRequest
{
}
