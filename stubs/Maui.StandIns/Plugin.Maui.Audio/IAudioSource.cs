// Stand-in for Plugin.Maui.Audio's IAudioSource (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Recorded audio.
/// </summary>
public interface IAudioSource
{
    Stream GetAudioStream();
}
