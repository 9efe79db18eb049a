namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// A period of a fiscal year as the API returns it.
/// </summary>
public class FiscalPeriodDto
{
}
