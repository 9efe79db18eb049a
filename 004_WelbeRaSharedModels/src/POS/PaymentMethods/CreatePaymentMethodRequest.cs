namespace WelbeRa.Shared.Models.POS.PaymentMethods;

/// <summary>
/// Creates a payment method.
/// </summary>
public class CreatePaymentMethodRequest
{
}
