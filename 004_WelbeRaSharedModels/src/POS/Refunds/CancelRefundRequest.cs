namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// Cancels a refund.
/// </summary>
public class CancelRefundRequest
{
}
