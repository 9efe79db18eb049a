namespace WelbeRa.Shared.Models.Finance.VendorBills;

/// <summary>
/// A supplier balance as the API returns it.
/// </summary>
public class SupplierBalanceDto
{
}
