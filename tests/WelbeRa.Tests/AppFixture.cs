using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MudBlazor.Services;
using WelbeRa.App.Shared.Services;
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
    public const string MainBranch = "b1000000-0000-4000-8000-000000000001";

    public string ApiUrl { get; } = $"http://127.0.0.1:{FreePort()}";
    public MauiApp App { get; private set; } = null!;

    /// <summary>The seed's network printers point here; each connection's bytes are one job.</summary>
    public PrinterJobs Printer { get; } = new();

    /// <summary>What the host's TextToSpeech stand-in logged that it says.</summary>
    public SpeechLog Speech { get; } = new();

    /// <summary>While true, stubs/Api drops every request unanswered, as if it were stopped.</summary>
    public bool ApiStopped { get; set; }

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
        var seed = Path.Combine(Directory.CreateTempSubdirectory("welbera-api-").FullName, "seed.json");
        File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))
            .Replace("\"port\": 9100", $"\"port\": {Printer.Port}"));
        // The API's host is built on the thread below; this hooks a gate for ApiStopped into it.
        using var gate = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(l =>
        {
            if (l.Name == "Microsoft.Extensions.Hosting")
                l.Subscribe(new Observer<KeyValuePair<string, object?>>(e =>
                {
                    if (e is { Key: "HostBuilding", Value: IHostBuilder host })
                        host.ConfigureServices(s => s.AddSingleton<IStartupFilter>(new StopGate(this)));
                }));
        }));
        var api = typeof(WelbeRa.Stubs.Api.Store).Assembly.EntryPoint!;
        new Thread(() => api.Invoke(null, [new[] { "--urls", ApiUrl, "--SEED", seed }])) { IsBackground = true }.Start();
        using var probe = new HttpClient();
        for (var i = 0; i < 100 && !await Healthy(probe); i++)
            await Task.Delay(100);

        Environment.SetEnvironmentVariable("MODULAR_API_URL", ApiUrl);
        PlatformServices.Install(Directory.CreateTempSubdirectory("welbera-app-").FullName, Speech);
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
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddFallbackServiceProvider(App.Services.CreateScope().ServiceProvider);
        return context;
    }

    /// <summary>
    /// Signs in through the app's own AuthService on a terminal set up for Salmiya Main, and runs
    /// the post-sign-in checks as the sign-in page does.
    /// </summary>
    public async Task SignInAsync(BunitContext ui, string email = "manager@demo.welbera.test", string password = "Manager#2025")
    {
        await ui.Services.GetRequiredService<PosConfigurationService>()
            .SaveBranchConfigAsync(Guid.Parse(MainBranch), "Salmiya Main", "KD", "KWD");
        var signedIn = await ui.Services.GetRequiredService<AuthService>().LoginAsync(email, password, "welbera-demo");
        Assert.True(signedIn.IsSuccess, string.Join(", ", signedIn.Errors));
        await ui.Services.GetRequiredService<PostAuthenticationService>().ProcessAsync();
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

/// <summary>Drops each request to the API while <see cref="AppFixture.ApiStopped"/> is set.</summary>
internal sealed class StopGate(AppFixture app) : IStartupFilter
{
    public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => builder =>
    {
        builder.Use(async (context, rest) =>
        {
            if (app.ApiStopped) context.Abort();
            else await rest();
        });
        next(builder);
    };
}

/// <summary>Keeps the messages logged to it (the host's platform services log here).</summary>
public sealed class SpeechLog : ILoggerFactory, ILogger
{
    private readonly List<string> _lines = new();

    public IReadOnlyList<string> Lines { get { lock (_lines) return _lines.ToList(); } }

    public void Log<TState>(LogLevel level, EventId id, TState state, Exception? error, Func<TState, Exception?, string> format)
    {
        lock (_lines) _lines.Add(format(state, error));
    }

    public bool IsEnabled(LogLevel level) => true;
    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
    public ILogger CreateLogger(string category) => this;
    public void AddProvider(ILoggerProvider provider) { }
    public void Dispose() { }
}

internal sealed class Observer<T>(Action<T> onNext) : IObserver<T>
{
    public void OnNext(T value) => onNext(value);
    public void OnError(Exception error) { }
    public void OnCompleted() { }
}

/// <summary>A network printer on a free loopback port that keeps every job it is sent.</summary>
public sealed class PrinterJobs
{
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private readonly List<byte[]> _jobs = new();

    public PrinterJobs()
    {
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                using var client = await _listener.AcceptTcpClientAsync();
                using var job = new MemoryStream();
                await client.GetStream().CopyToAsync(job);
                lock (_jobs) _jobs.Add(job.ToArray());
            }
        });
    }

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public IReadOnlyList<byte[]> Jobs { get { lock (_jobs) return _jobs.ToList(); } }

    /// <summary>The printable text of every job so far, one string per job.</summary>
    public IReadOnlyList<string> Texts => Jobs.Select(j => System.Text.Encoding.UTF8.GetString(j)).ToList();
}
