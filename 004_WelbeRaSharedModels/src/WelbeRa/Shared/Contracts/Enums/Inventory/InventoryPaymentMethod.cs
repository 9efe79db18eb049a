namespace WelbeRa.Shared.Contracts.Enums.Inventory;

/// <summary>How goods received on a note are paid for.</summary>
public enum InventoryPaymentMethod
{
}
