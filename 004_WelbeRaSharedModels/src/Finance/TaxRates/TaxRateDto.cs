namespace WelbeRa.Shared.Models.Finance.TaxRates;

/// <summary>
/// A tax rate as the API returns it.
/// </summary>
public class TaxRateDto
{
}
