namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>The delivery state of a campaign message to one recipient.</summary>
public enum RecipientStatus
{
}
