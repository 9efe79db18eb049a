namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Input for paying several vendor bills in one call.
/// </summary>
public class BatchVendorBillPaymentRequest
{
}
