namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>A channel a campaign reaches customers through.</summary>
public enum CommunicationChannel
{
}
