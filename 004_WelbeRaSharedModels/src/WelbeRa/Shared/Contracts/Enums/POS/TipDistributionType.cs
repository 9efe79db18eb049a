namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How tips are distributed.</summary>
public enum TipDistributionType
{
}
