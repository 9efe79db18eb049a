namespace WelbeRa.App.Shared.Services.Voice;

/// <summary>A captured audio clip from the microphone, ready to upload for transcription.</summary>
public sealed record RecordedAudio(byte[] Content, string FileName, string ContentType);
