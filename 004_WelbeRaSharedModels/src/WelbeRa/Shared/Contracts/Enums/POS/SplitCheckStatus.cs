namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a split check.</summary>
public enum SplitCheckStatus
{
}
