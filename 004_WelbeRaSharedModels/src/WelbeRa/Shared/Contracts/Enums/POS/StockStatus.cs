namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The stock state of a menu item.</summary>
public enum StockStatus
{
}
