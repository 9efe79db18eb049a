namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// A fiscal year as the API returns it.
/// </summary>
public class FiscalYearDto
{
}
