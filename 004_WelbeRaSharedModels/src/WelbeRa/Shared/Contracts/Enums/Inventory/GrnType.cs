namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>The kind of a goods received note.</summary>
public enum GrnType
{
    Standard
}
