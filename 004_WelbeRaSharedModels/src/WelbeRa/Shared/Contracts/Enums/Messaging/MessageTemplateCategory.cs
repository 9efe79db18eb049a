namespace WelbeRa.Shared.Contracts.Enums.Messaging;

/// <summary>The Meta category a message template is approved under.</summary>
public enum MessageTemplateCategory
{
    Utility
}
