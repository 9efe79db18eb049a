namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>The level of a packaging template.</summary>
public enum PackagingLevelType
{
}
