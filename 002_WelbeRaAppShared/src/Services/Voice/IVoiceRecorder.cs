namespace WelbeRa.App.Shared.Services.Voice;

/// <summary>
/// Records the shopper's voice from the device microphone for a voice order.
/// </summary>
public interface IVoiceRecorder
{
    /// <summary>True while a recording is under way.</summary>
    bool IsRecording { get; }

    /// <summary>Makes sure the app may use the microphone; false when it may not.</summary>
    Task<bool> EnsurePermissionAsync();

    /// <summary>Starts recording.</summary>
    Task StartAsync();

    /// <summary>Stops recording and returns the clip, or null when nothing was recorded.</summary>
    Task<RecordedAudio?> StopAsync();
}
