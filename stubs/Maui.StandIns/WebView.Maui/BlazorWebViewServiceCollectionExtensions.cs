// Stand-in for AddMauiBlazorWebView of the package Microsoft.AspNetCore.Components.WebView.Maui
// (not served by NuGet here). Like the real one it adds the Blazor WebView services of
// Microsoft.AspNetCore.Components.WebView, which the host program's WebViewManager resolves.

namespace Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Registers the services a <see cref="Microsoft.AspNetCore.Components.WebView.Maui.BlazorWebView"/> needs.
/// </summary>
public static class BlazorWebViewServiceCollectionExtensions
{
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
    {
        services.AddBlazorWebView();
        return services;
    }
}
