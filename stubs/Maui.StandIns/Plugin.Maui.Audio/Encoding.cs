// Stand-in for Plugin.Maui.Audio's Encoding enum (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Recording encoding.
/// </summary>
public enum Encoding
{
    Wav,
}
