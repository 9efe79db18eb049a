namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Short form of a vendor bill, for lists.
/// </summary>
public class VendorBillSummaryDto
{
}
