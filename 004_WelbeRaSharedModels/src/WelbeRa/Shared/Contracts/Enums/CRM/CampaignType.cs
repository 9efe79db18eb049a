namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The kind of a marketing campaign.</summary>
public enum CampaignType
{
}
