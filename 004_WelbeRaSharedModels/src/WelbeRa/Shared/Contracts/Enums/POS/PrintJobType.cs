namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The kind of a print job.</summary>
public enum PrintJobType
{
}
