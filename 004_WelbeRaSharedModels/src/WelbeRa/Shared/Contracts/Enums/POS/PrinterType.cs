namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>What a printer is used for; matched and sent by member name.</summary>
public enum PrinterType
{
    Receipt,
    Kitchen
}
