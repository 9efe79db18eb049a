namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>Whether a cash drawer is open.</summary>
public enum CashDrawerStatus
{
    Open,
    Closed
}
