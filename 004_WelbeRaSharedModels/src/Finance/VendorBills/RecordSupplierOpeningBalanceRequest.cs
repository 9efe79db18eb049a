namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// Input for recording a supplier's opening balance.
/// </summary>
public class RecordSupplierOpeningBalanceRequest
{
}
