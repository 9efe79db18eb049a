namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// Changes to an existing fiscal year.
/// </summary>
public class UpdateFiscalYearRequest
{
}
