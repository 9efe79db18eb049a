namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>The kind of a supplier.</summary>
public enum SupplierType
{
}
