namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Input for creating a vendor bill.
/// </summary>
public class CreateVendorBillRequest
{
}
