// Stand-in for Plugin.Maui.Audio's AudioRecorderOptions (package Plugin.Maui.Audio, not served by
// NuGet here). The WAV-file microphone ignores them.
namespace Plugin.Maui.Audio;

/// <summary>
/// How a recording is captured.
/// </summary>
public class AudioRecorderOptions
{
    public Encoding Encoding { get; set; }
    public ChannelType Channels { get; set; }
    public BitDepth BitDepth { get; set; }
    public int SampleRate { get; set; }
    public bool ThrowIfNotSupported { get; set; }
}
