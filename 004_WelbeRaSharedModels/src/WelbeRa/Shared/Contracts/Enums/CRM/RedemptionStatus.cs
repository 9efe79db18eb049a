namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The state of a reward redemption.</summary>
public enum RedemptionStatus
{
}
