namespace WelbeRa.Shared.Models.Inventory.Suppliers;

/// <summary>
/// Changes to an existing supplier.
/// </summary>
public class UpdateSupplierRequest
{
    public Guid Id { get; set; }
}
