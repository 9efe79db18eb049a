namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the general ledger call.
/// </summary>
public class GeneralLedgerRequest
{
}
