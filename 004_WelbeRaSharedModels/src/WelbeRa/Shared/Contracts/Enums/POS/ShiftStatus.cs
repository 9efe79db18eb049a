namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of an employee shift.</summary>
public enum ShiftStatus
{
    Active,
    OnBreak,
    Closed
}
