namespace WelbeRa.Shared.Contracts.Enums.Messaging;

/// <summary>The state of a connected WhatsApp account.</summary>
public enum WhatsAppAccountStatus
{
}
