// Stand-in for Plugin.Maui.Audio's BitDepth enum (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Recording sample depth.
/// </summary>
public enum BitDepth
{
    Pcm16bit,
}
