// Stand-in for Plugin.Maui.Audio's AudioManager (package Plugin.Maui.Audio, not served by NuGet
// here). Its recorders stand in for the microphone by copying a WAV file (see AudioRecorder).
namespace Plugin.Maui.Audio;

/// <summary>
/// Creates audio recorders.
/// </summary>
public class AudioManager : IAudioManager
{
    public static IAudioManager Current { get; } = new AudioManager();

    public IAudioRecorder CreateRecorder(AudioRecorderOptions options) => new AudioRecorder();
}
