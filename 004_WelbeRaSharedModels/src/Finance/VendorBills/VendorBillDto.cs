namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// A vendor bill as the API returns it.
/// </summary>
public class VendorBillDto
{
}
