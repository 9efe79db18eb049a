namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The event a printer rule prints on; sent by member name.</summary>
public enum PrintTrigger
{
}
