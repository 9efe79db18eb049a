namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How the startup banner treats a stale business day.</summary>
public enum StaleBusinessDayPolicy
{
    HardForce,
    Remind,
    Off
}
