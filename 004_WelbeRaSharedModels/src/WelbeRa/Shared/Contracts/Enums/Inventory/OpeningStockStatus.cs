namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>The state of an opening stock entry; compared as an int with the entry status.</summary>
public enum OpeningStockStatus
{
    Draft,
    Posted
}
