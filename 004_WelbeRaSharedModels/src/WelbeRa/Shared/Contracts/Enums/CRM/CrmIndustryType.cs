namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The industry the CRM settings are tuned for.</summary>
public enum CrmIndustryType
{
}
