namespace WelbeRa.Shared.Models.POS.Refunds;

/// <summary>
/// Refunds an order in one step.
/// </summary>
public class QuickRefundRequest
{
}
