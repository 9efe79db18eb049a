namespace WelbeRa.Shared.Models.POS.Reports;

/// <summary>
/// A comparison of two periods in a sales trend report.
/// </summary>
public class SalesComparisonDto
{
}
