// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui.BlazorWebView (package
// Microsoft.AspNetCore.Components.WebView.Maui, not served by NuGet here). It only holds what
// MainPage.xaml sets; the host program renders the host page and root components.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui", "Microsoft.AspNetCore.Components.WebView.Maui")]

namespace Microsoft.AspNetCore.Components.WebView.Maui;

/// <summary>
/// A view hosting Blazor components in a web view.
/// </summary>
public class BlazorWebView : View
{
    /// <summary>
    /// Path of the host page, relative to the app's static web assets (e.g. wwwroot/index.html).
    /// </summary>
    public string? HostPage { get; set; }

    /// <summary>
    /// The components rendered into the host page.
    /// </summary>
    public IList<RootComponent> RootComponents { get; } = new List<RootComponent>();
}
