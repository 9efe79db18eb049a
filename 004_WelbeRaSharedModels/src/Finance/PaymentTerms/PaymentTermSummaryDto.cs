namespace WelbeRa.Shared.Models.Finance.PaymentTerms;

/// <summary>
/// Short form of a payment term, for lists.
/// </summary>
public class PaymentTermSummaryDto
{
}
