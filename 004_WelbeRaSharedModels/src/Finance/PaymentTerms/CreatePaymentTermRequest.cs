namespace WelbeRa.Shared.Models.Finance.PaymentTerms;

/// <summary>
/// Input for creating a payment term.
/// </summary>
public class CreatePaymentTermRequest
{
}
