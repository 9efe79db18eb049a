// Stand-in for Plugin.Maui.Audio's ChannelType enum (package Plugin.Maui.Audio, not served by NuGet here).
namespace Plugin.Maui.Audio;

/// <summary>
/// Recording channels.
/// </summary>
public enum ChannelType
{
    Mono,
}
