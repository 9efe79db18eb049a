namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How the app reaches a printer.</summary>
public enum PrinterConnectionType
{
    Network,
    Bluetooth,
    Usb
}
