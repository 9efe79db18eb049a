namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How a check is split.</summary>
public enum SplitType
{
}
