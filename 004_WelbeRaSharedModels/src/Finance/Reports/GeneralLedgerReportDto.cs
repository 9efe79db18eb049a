namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// A general ledger report as the API returns it.
/// </summary>
public class GeneralLedgerReportDto
{
}
