// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui.RootComponent (package
// Microsoft.AspNetCore.Components.WebView.Maui, not served by NuGet here).
namespace Microsoft.AspNetCore.Components.WebView.Maui;

/// <summary>
/// A component rendered by a <see cref="BlazorWebView"/> into the element matching Selector.
/// </summary>
public class RootComponent
{
    public string? Selector { get; set; }
    public Type? ComponentType { get; set; }
    public IDictionary<string, object?>? Parameters { get; set; }
}
