namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Changes to an existing vendor bill.
/// </summary>
public class UpdateVendorBillRequest
{
}
