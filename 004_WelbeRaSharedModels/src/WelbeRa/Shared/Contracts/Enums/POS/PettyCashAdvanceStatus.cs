namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a petty cash advance.</summary>
public enum PettyCashAdvanceStatus
{
}
