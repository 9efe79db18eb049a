// Stand-in for the MAUI platform (Windows) and its BlazorWebView. It installs the platform
// services, runs the app's own MauiProgram.CreateMauiApp(), creates the App's window and serves
// the BlazorWebView of its MainPage to a browser on 127.0.0.1.
//   MAUI_HOST_PORT   port to listen on (default 5180)
//   WELBERA_APP_DATA the app-data folder (default ./data/app)
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.FileProviders;
using WelbeRa.Stubs.MauiHost;

var port = Environment.GetEnvironmentVariable("MAUI_HOST_PORT") ?? "5180";
var appData = Environment.GetEnvironmentVariable("WELBERA_APP_DATA") ?? Path.Combine(Environment.CurrentDirectory, "data", "app");
var baseUri = new Uri($"http://127.0.0.1:{port}/");

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, EnvironmentName = Environments.Development });
builder.WebHost.UseUrls(baseUri.ToString()).UseStaticWebAssets();
var host = builder.Build();

PlatformServices.Install(appData, host.Services.GetRequiredService<ILoggerFactory>());
var mauiApp = WelbeRa.App.MauiProgram.CreateMauiApp();
var application = mauiApp.Services.GetRequiredService<IApplication>();
var window = (Window)application.CreateWindow(null);
var webView = (BlazorWebView)((ContentPage)window.Page!).Content;

// As in the app package, the app's own wwwroot (a static web asset of WelbeRa.App) is the web
// view's root, beside the _content/ and _framework/ assets of the referenced libraries.
var hostPage = webView.HostPage!.Replace('\\', '/');
var webRoot = host.Environment.WebRootFileProvider;
var files = new CompositeFileProvider(new PrefixedFileProvider(webRoot, "/_content/WelbeRa.App/"), webRoot);
var manager = new BrowserWebViewManager(mauiApp.Services, baseUri, files, Path.GetFileName(hostPage));
foreach (var root in webView.RootComponents)
{
    var parameters = ParameterView.FromDictionary(root.Parameters ?? new Dictionary<string, object?>());
    await manager.Dispatcher.InvokeAsync(() => manager.AddRootComponentAsync(root.ComponentType!, root.Selector!, parameters));
}

host.UseWebSockets();
host.Run(async context =>
{
    if (context.Request.Path == "/_host/ws" && context.WebSockets.IsWebSocketRequest)
    {
        await manager.RunAsync(await context.WebSockets.AcceptWebSocketAsync(), context.RequestAborted);
        return;
    }
    if (context.Request.Path == "/" + BrowserWebViewManager.BridgeScriptPath)
    {
        context.Response.ContentType = "text/javascript";
        await context.Response.WriteAsync(BrowserWebViewManager.BridgeScript);
        return;
    }
    var url = context.Request.Path.Value!.TrimStart('/') + context.Request.QueryString;
    if (!manager.TryServe(url, out var status, out var contentType, out var body))
    {
        context.Response.StatusCode = 404;
        return;
    }
    context.Response.StatusCode = status;
    context.Response.ContentType = contentType;
    await context.Response.Body.WriteAsync(body);
});
Console.WriteLine($"WelbeRa POS is served at {baseUri} - open it in Chromium.");
host.Run();

/// <summary>Serves the files below <paramref name="prefix"/> of another provider at its root.</summary>
sealed class PrefixedFileProvider(IFileProvider inner, string prefix) : IFileProvider
{
    public IFileInfo GetFileInfo(string subpath) => inner.GetFileInfo(prefix + subpath.TrimStart('/'));
    public IDirectoryContents GetDirectoryContents(string subpath) => inner.GetDirectoryContents(prefix + subpath.TrimStart('/'));
    public Microsoft.Extensions.Primitives.IChangeToken Watch(string filter) => inner.Watch(prefix + filter.TrimStart('/'));
}
