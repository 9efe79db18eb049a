namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How an order is served; Takeaway is an alias of TakeAway.</summary>
public enum OrderType
{
    DineIn,
    TakeAway,
    Delivery,
    Takeaway = TakeAway
}
