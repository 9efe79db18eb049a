namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// Short form of a fiscal year, for lists.
/// </summary>
public class FiscalYearSummaryDto
{
}
