using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using MudBlazor.Services;
using WelbeRa.Stubs.MauiHost;

namespace WelbeRa.Tests;

[CollectionDefinition(Name)]
public class AppCollection : ICollectionFixture<AppFixture>
{
    public const string Name = "app";
}

/// <summary>
/// The program as it runs here: the backend stand-in on a free loopback port, the platform
/// services of the host stand-in, then the app's own MauiProgram and App pointed at it.
/// </summary>
public sealed class AppFixture : IAsyncLifetime
{
    public string ApiUrl { get; } = $"http://127.0.0.1:{FreePort()}";
    public MauiApp App { get; private set; } = null!;

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public async Task InitializeAsync()
    {
        var api = typeof(WelbeRa.Stubs.Api.Store).Assembly.EntryPoint!;
        new Thread(() => api.Invoke(null, [new[] { "--urls", ApiUrl }])) { IsBackground = true }.Start();
        using var probe = new HttpClient();
        for (var i = 0; i < 100 && !await Healthy(probe); i++)
            await Task.Delay(100);

        Environment.SetEnvironmentVariable("MODULAR_API_URL", ApiUrl);
        PlatformServices.Install(Directory.CreateTempSubdirectory("welbera-app-").FullName, NullLoggerFactory.Instance);
        App = WelbeRa.App.MauiProgram.CreateMauiApp();
        App.Services.GetRequiredService<IApplication>();
    }

    private async Task<bool> Healthy(HttpClient probe)
    {
        try { return (await probe.GetAsync($"{ApiUrl}/api/health")).IsSuccessStatusCode; }
        catch (HttpRequestException) { return false; }
    }

    /// <summary>A bUnit context whose services are the app's own, in a fresh scope.</summary>
    public BunitContext Render()
    {
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddFallbackServiceProvider(App.Services.CreateScope().ServiceProvider);
        return context;
    }

    /// <summary>An HTTP client signed in to the backend stand-in, to read what it now holds.</summary>
    public async Task<HttpClient> ApiAsAsync(string email, string password)
    {
        var http = new HttpClient { BaseAddress = new Uri(ApiUrl) };
        var login = await http.PostAsJsonAsync("api/auth/login", new { email, password, tenantId = "welbera-demo" });
        var token = (await login.Content.ReadFromJsonAsync<System.Text.Json.JsonElement>()).GetProperty("token").GetString();
        http.DefaultRequestHeaders.Authorization = new("Bearer", token);
        return http;
    }

    public Task DisposeAsync() => Task.CompletedTask;
}
