namespace WelbeRa.Shared.Contracts.Enums.Messaging;

/// <summary>The provider a messaging account sends through.</summary>
public enum MessageProvider
{
}
