namespace WelbeRa.Shared.Models.Finance.FiscalYears;

/// <summary>
/// Paging and filter options for listing fiscal year records.
/// </summary>
public class FiscalYearFilterRequest
{
}
