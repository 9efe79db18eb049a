namespace WelbeRa.App.Shared.Services.Voice;

/// <summary>
/// Client-side table row for voice flows.
/// </summary>
public record VoiceTableChoice(Guid Id, string Name, Guid? OpenOrderId);
