namespace WelbeRa.Shared.Models.Finance.PaymentTerms;

/// <summary>
/// A payment term as the API returns it.
/// </summary>
public class PaymentTermDto
{
}
