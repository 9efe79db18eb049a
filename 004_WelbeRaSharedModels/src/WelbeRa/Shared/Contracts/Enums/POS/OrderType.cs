namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How an order is served.</summary>
public enum OrderType
{
    DineIn,
    TakeAway,
    Delivery
}
