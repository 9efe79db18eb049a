namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// A vendor bill payment as the API returns it.
/// </summary>
public class VendorBillPaymentDto
{
}
