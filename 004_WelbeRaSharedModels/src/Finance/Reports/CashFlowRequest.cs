namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the cash flow call.
/// </summary>
public class CashFlowRequest
{
}
