namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Input for creating a vendor bill payment.
/// </summary>
public class CreateVendorBillPaymentRequest
{
}
