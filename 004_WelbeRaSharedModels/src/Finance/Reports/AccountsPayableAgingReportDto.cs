namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// An accounts payable aging report as the API returns it.
/// </summary>
public class AccountsPayableAgingReportDto
{
}
