namespace WelbeRa.Shared.Models.Inventory.Suppliers;

/// <summary>
/// Input for creating a supplier.
/// </summary>
public class CreateSupplierRequest
{
}
