// Stand-in for CommunityToolkit.Maui's UseMauiCommunityToolkit (package CommunityToolkit.Maui,
// not served by NuGet here). The app uses none of the toolkit's features, so it registers nothing.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

/// <summary>
/// Extensions on <see cref="MauiAppBuilder"/>.
/// </summary>
public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
