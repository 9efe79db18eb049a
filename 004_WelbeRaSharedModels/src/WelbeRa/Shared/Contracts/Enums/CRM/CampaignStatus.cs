namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The state of a marketing campaign.</summary>
public enum CampaignStatus
{
}
