namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The channel an order came from.</summary>
public enum OrderSource
{
    Pos,
    PhoneOrder,
    OnlineWebsite,
    OnlineMobile,
    Kiosk,
    ThirdParty,
    QrCode,
    WaiterApp,
    Delivery,
    TakeAway,
    PosTerminal
}
