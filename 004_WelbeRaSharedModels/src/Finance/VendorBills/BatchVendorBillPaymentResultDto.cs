namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Result of paying several vendor bills in one call.
/// </summary>
public class BatchVendorBillPaymentResultDto
{
}
