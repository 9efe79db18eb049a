namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// Input for creating a fiscal year.
/// </summary>
public class CreateFiscalYearRequest
{
}
