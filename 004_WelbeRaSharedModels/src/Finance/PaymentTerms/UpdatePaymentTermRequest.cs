namespace WelbeRa.Shared.Models.Finance.PaymentTerms;

/// <summary>
/// Changes to an existing payment term.
/// </summary>
public class UpdatePaymentTermRequest
{
}
