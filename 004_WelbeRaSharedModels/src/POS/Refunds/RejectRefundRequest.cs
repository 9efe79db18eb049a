namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// Rejects a pending refund.
/// </summary>
public class RejectRefundRequest
{
}
