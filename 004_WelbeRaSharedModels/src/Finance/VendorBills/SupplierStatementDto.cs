namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// A supplier statement as the API returns it.
/// </summary>
public class SupplierStatementDto
{
}
