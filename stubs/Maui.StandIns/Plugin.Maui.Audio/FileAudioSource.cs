// Stand-in for Plugin.Maui.Audio's FileAudioSource (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Recorded audio kept in a file.
/// </summary>
public class FileAudioSource : IAudioSource
{
    private readonly string _filePath;

    public FileAudioSource(string filePath) => _filePath = filePath;

    public Stream GetAudioStream() => File.OpenRead(_filePath);

    public string GetFilePath() => _filePath;
}
