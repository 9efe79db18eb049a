namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a print job.</summary>
public enum PrintJobStatus
{
}
