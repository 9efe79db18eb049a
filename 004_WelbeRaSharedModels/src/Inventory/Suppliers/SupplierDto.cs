namespace WelbeRa.Shared.Models.Inventory.Suppliers;

/// <summary>
/// A supplier as the API returns it.
/// </summary>
public class SupplierDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public bool IsActive { get; set; }
}
