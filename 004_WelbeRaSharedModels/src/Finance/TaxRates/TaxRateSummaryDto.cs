namespace WelbeRa.Shared.Models.Finance.TaxRates;

/// <summary>
/// Short form of a tax rate, for lists.
/// </summary>
public class TaxRateSummaryDto
{
}
