namespace WelbeRa.Shared.Models.CRM.Reports;

/// <summary>
/// Customer count of one visit frequency in the retention report.
/// </summary>
public class VisitFrequencyBreakdownDto
{
}
