namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>The physical form of a currency denomination.</summary>
public enum DenominationType
{
}
