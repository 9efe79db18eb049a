namespace WelbeRa.Shared.Models.Finance.TaxRates;

/// <summary>
/// Input for creating a tax rate.
/// </summary>
public class CreateTaxRateRequest
{
}
