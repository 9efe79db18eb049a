namespace WelbeRa.Shared.Contracts.Enums.Inventory.Products;

/// <summary>The kind of an inventory product.</summary>
public enum ProductType
{
}
