// Stand-in for Plugin.Maui.Audio's IAudioRecorder (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Records audio from the microphone.
/// </summary>
public interface IAudioRecorder
{
    bool CanRecordAudio { get; }
    bool IsRecording { get; }
    Task StartAsync(AudioRecorderOptions options);
    Task<IAudioSource> StopAsync();
}
