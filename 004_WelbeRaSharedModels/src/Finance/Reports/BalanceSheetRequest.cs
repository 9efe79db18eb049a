namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the balance sheet call.
/// </summary>
public class BalanceSheetRequest
{
}
