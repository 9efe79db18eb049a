namespace WelbeRa.Shared.Contracts.Enums.Messaging;

/// <summary>The approval state of a message template.</summary>
public enum MessageTemplateStatus
{
}
