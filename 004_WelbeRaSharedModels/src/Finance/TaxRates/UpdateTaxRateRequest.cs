namespace WelbeRa.Shared.Models.Finance.TaxRates;

/// <summary>
/// Changes to an existing tax rate.
/// </summary>
public class UpdateTaxRateRequest
{
}
