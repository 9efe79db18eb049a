namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a business day; sent by member name.</summary>
public enum BusinessDayStatus
{
}
