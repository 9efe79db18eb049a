namespace WelbeRa.Shared.Models.Finance.Reports;

/// <summary>
/// Input for the aging report call.
/// </summary>
public class AgingReportRequest
{
}
