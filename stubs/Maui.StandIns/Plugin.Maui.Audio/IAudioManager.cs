// Stand-in for Plugin.Maui.Audio's IAudioManager (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Creates audio recorders.
/// </summary>
public interface IAudioManager
{
    IAudioRecorder CreateRecorder(AudioRecorderOptions options);
}
