namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>A customer segment used for targeting and reports.</summary>
public enum CustomerSegment
{
}
