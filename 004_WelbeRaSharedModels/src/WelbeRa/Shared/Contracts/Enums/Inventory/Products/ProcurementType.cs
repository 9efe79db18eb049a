namespace WelbeRa.Shared.Contracts.Enums.Inventory.Products;

/// <summary>How a product is obtained.</summary>
public enum ProcurementType
{
    Purchased
}
