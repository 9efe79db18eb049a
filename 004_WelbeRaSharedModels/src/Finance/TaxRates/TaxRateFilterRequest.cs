namespace WelbeRa.Shared.Models.Finance.TaxRates;

/// <summary>
/// Paging and filter options for listing tax rate records.
/// </summary>
public class TaxRateFilterRequest
{
}
