/*
 * Builds and returns the MAUI application host. It runs Velopack's install and update hooks first
 * and then hooks process-wide exception handlers. Next it sets up fonts, the Blazor WebView,
 * MudBlazor and a rolling Serilog file log. Configuration comes from the embedded JSON, or from
 * in-memory defaults if that resource is absent; a resolved API base URL is laid over it, and
 * Azure Monitor export is added only when a connection string exists. After the service
 * registrations the built container's logger factory is stored in static fields, which the
 * exception handlers prefer over the Serilog static logger.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.IO;
using System.Net.Http;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Http;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.App.Shared.Services.Printing;
using WelbeRa.App.Shared.Services.SignalR;
using WelbeRa.Sdk;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Plugin.Maui.Audio;
using Serilog;
using Serilog.Events;
using WelbeRa.App.Shared.Services.Voice;
using Serilog.Sinks.File;
using CommunityToolkit.Maui;
using Azure.Core;
using Azure.Monitor.OpenTelemetry.Exporter;
using Microsoft.Extensions.Logging.Abstractions;
using MudBlazor.Services;
using OpenTelemetry.Logs;
using OpenTelemetry.Resources;
using Velopack;
using WelbeRa.App.Platforms.Windows.Services;
using WelbeRa.App.Services;
using WelbeRa.App.Services.Voice;
using WelbeRa.App.Shared;
using WelbeRa.Sdk.Interfaces;
namespace WelbeRa.App;

public static class MauiProgram
{
    /// <summary>
    /// Null until CreateMauiApp finishes building the app; the crash handlers fall back to the
    /// Serilog static Log while it is null.
    /// </summary>
    private static Microsoft.Extensions.Logging.ILogger? s_crashLogger;
    /// <summary>
    /// Kept so the AppDomain crash handler can dispose it, which flushes every logging provider
    /// registered in the container.
    /// </summary>
    private static ILoggerFactory? s_loggerFactory;

    public static MauiApp CreateMauiApp()
    {
        // Initialize Velopack first - this must run before anything else
        // to handle install/update/uninstall hooks
        VelopackApp.Build()
            .Run();

        // Set up global exception handling to catch unhandled exceptions
        SetupGlobalExceptionHandling();

        // Velopack and the exception handlers run before this builder is created, so they work
        // without any container services.
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            });

        builder.Services.AddMauiBlazorWebView();
        builder.Services.AddMudServices();

        // Configure Serilog with file logging
        var logDirectory = Path.Combine(FileSystem.AppDataDirectory, "logs");
        // With a daily roll, Serilog puts the date between "app-" and ".log". Once a file reaches
        // the size limit, rollOnFileSizeLimit starts a further numbered file for the same day.
        var logPath = Path.Combine(logDirectory, "app-.log");
        
        // Assigning the global Log.Logger here means the exception handlers' Log.Fatal, Log.Error
        // and Log.Warning calls also reach this file sink.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .MinimumLevel.Override("Microsoft.AspNetCore.Components", LogEventLevel.Warning)
            .MinimumLevel.Override("Microsoft.Extensions.Http", LogEventLevel.Warning)
            .MinimumLevel.Override("System.Net.Http.HttpClient", LogEventLevel.Warning)
            .WriteTo.File(
                path: logPath,
                rollingInterval: RollingInterval.Day,
                retainedFileCountLimit: 7, // Keep 7 days of logs
                fileSizeLimitBytes: 10_000_000, // 10MB per file
                rollOnFileSizeLimit: true,
                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {SourceContext} {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        // dispose: false keeps the logging factory from disposing the global Serilog logger; the
        // crash handler flushes it with Log.CloseAndFlush instead.
        builder.Logging.AddSerilog(Log.Logger, dispose: false);

        // Load configuration from appsettings.json
        var assembly = System.Reflection.Assembly.GetExecutingAssembly();
        // The manifest resource name is the default namespace plus the file name, so the JSON must
        // be built in as an embedded resource under this name.
        var resourceName = "WelbeRa.App.appsettings.json";
        
        var stream = assembly.GetManifestResourceStream(resourceName);
        IConfiguration configuration;
        
        try
        {
            // A missing resource gives null rather than throwing, and the code then uses the
            // in-memory defaults.
            if (stream != null)
            {
                configuration = new ConfigurationBuilder()
                    .AddJsonStream(stream)
                    .Build();
            }
            else
            {
                // Fallback: create minimal configuration with defaults
                configuration = new ConfigurationBuilder()
                    .AddInMemoryCollection(GetDefaultConfiguration())
                    .Build();
            }

            // The URL is resolved against the loaded configuration before the container exists,
            // because the SDK handler below and the offline store both take it as a plain string.
            var apiBaseUrl = GetApiBaseUrl(configuration);
            // Later sources win in a ConfigurationBuilder, so ApiSettings:BaseUrl always holds the
            // resolved URL. For example, if MODULAR_API_URL is set, that value replaces whatever
            // the JSON gave.
            var mergedConfig = new ConfigurationBuilder()
                .AddConfiguration(configuration)
                .AddInMemoryCollection(new Dictionary<string, string?>
                {
                    ["ApiSettings:BaseUrl"] = apiBaseUrl
                })
                .Build();
            
            builder.Configuration.AddConfiguration(mergedConfig);

            // Azure Monitor / Application Insights — set ApplicationInsights:ConnectionString in appsettings.json
            // (or APPLICATIONINSIGHTS_CONNECTION_STRING) to stream POS logs to the cloud; leave empty to log locally only.
            var appInsightsConnectionString =
                builder.Configuration["APPLICATIONINSIGHTS_CONNECTION_STRING"]
                ?? builder.Configuration["ApplicationInsights:ConnectionString"];
            // The first key that is not null is used; a value made only of whitespace leaves cloud
            // export off.
            if (!string.IsNullOrWhiteSpace(appInsightsConnectionString))
            {
                builder.Logging.AddOpenTelemetry(logging =>
                {
                    logging.IncludeFormattedMessage = true;
                    logging.IncludeScopes = true;
                    // The service name set here tags every exported log record, so cloud queries
                    // can tell POS logs apart.
                    logging.SetResourceBuilder(
                        ResourceBuilder.CreateDefault()
                            .AddService("WelbeRa.Pos"));
                    // A null credential means the exporter authenticates with the connection
                    // string alone.
                    logging.AddAzureMonitorLogExporter(
                        o => o.ConnectionString = appInsightsConnectionString,
                        credential: null);
                });
                // The filter applies to every category (null) for this provider only, so Azure
                // Monitor gets Warning and above while the Serilog file still gets Information and
                // above.
                builder.Logging.AddFilter<OpenTelemetryLoggerProvider>(null, Microsoft.Extensions.Logging.LogLevel.Warning);
                Log.Information("Azure Monitor log exporter enabled for POS (Warning+)");
            }
            else
            {
                Log.Information("Azure Monitor connection string not set; POS cloud logging disabled (local file log only)");
            }

            // The same instance is registered below and used for storage scoping and the startup
            // log line, so all three see one environment value.
            var environmentInfo = new EnvironmentInfo(apiBaseUrl);
            builder.Services.AddSingleton(environmentInfo);

            // Scope local storage (offline queue, app config) per environment so a mis-set
            // API URL can never write Production data into Development — and vice versa.
            StorageScope.Configure(environmentInfo.Environment);

            Log.Information("API base URL resolved: {ApiBaseUrl} (env={Environment})", environmentInfo.ApiBaseUrl, environmentInfo.Environment);

            // Platform context abstraction for CacheDelegatingHandler
            builder.Services.AddScoped<IPlatformContext, MauiPlatformContext>();

            // Authentication state handler — must be registered before AddWelbeRaSdk
            // so the SDK's AuthenticationService can resolve it
            builder.Services.AddSingleton<IAuthenticationStateHandler, AuthenticationStateHandler>();

            // Register WelbeRa SDK
            builder.Services.AddWelbeRaSdk(builder.Configuration, 
                sp => new AuthenticatedHttpMessageHandler(
                    sp.GetRequiredService<IPlatformContext>(),
                    sp.GetRequiredService<IAuthenticationStateHandler>(),
                    sp.GetRequiredService<ILogger<AuthenticatedHttpMessageHandler>>(),
                    apiBaseUrl));

            // Preferences service
            builder.Services.AddSingleton<IPreferencesService, MauiPreferencesService>();

            // Permission service for role and duty-based access control (singleton for shared state with AuthenticationService)
            builder.Services.AddSingleton<PermissionService>();
            // Singletons hold one shared instance for the whole app, and scoped services get one
            // instance per container scope.
            builder.Services.AddSingleton<DutyService>();
            builder.Services.AddSingleton<AuthService>();
            builder.Services.AddSingleton<CartState>();
            builder.Services.AddSingleton<ThemeService>();
            builder.Services.AddScoped<LayoutService>();
            builder.Services.AddScoped<ViewPreferencesService>();
            builder.Services.AddSingleton<NavigationItemsService>();

            // POS Configuration service
            builder.Services.AddScoped<PosConfigurationService>();
            // Registration order does not matter to the container except where a later
            // registration of the same service type replaces an earlier one.
            builder.Services.AddScoped<PosDeviceRegistrationService>();
            
            // Currency service for loading currency settings
            builder.Services.AddScoped<CurrencyService>();
            builder.Services.AddScoped<PosSetupService>();
            builder.Services.AddScoped<WelbeRa.App.Shared.Services.PostAuthenticationService>();

            // Printer service (Windows implementation)
            builder.Services.AddSingleton<IPrinterService, WindowsPrinterService>();

            // Update checker (Windows implementation)
            builder.Services.AddSingleton<IAppUpdateService, WindowsAppUpdateService>();

            // Audio services
            builder.Services.AddSingleton<Plugin.Maui.Audio.IAudioManager>(AudioManager.Current);
            // Both voice services can take the IAudioManager registered just above from the
            // container, because it is a fixed singleton instance.
            builder.Services.AddSingleton<IVoiceRecorder, MauiVoiceRecorder>();
            builder.Services.AddSingleton<IVoiceSpeaker, MauiVoiceSpeaker>();

            // Receipt manager
            builder.Services.AddSingleton<ReceiptService>();

            // Kitchen order print service
            builder.Services.AddSingleton<OrderPrintService>();

            // Area service - singleton to share cache between POS and Kitchen pages
            builder.Services.AddSingleton<AreaService>();

            // SignalR real-time kitchen hub service (singleton — persists connection across page navigations)
            builder.Services.AddSingleton<IKitchenHubService, KitchenHubService>();

            // Automatic KDS ticket printing
            builder.Services.AddSingleton<IKitchenAutoPrintService, KitchenAutoPrintService>();

            // Offline support: local database file scoped per environment
            var offlineDbPath = Path.Combine(FileSystem.AppDataDirectory, "offline" + WelbeRa.App.Services.StorageScope.FileSuffix + ".db");
            // StorageScope.Configure has already run at this point, so FileSuffix carries the
            // environment and each environment gets its own offline database file.
            builder.Services.AddOfflineSupport(apiBaseUrl, offlineDbPath);

            var app = builder.Build();
            
            // From here on, crashes go through the container's logging pipeline, which includes
            // Azure Monitor when it is enabled.
            s_loggerFactory = app.Services.GetService<ILoggerFactory>();
            s_crashLogger = s_loggerFactory?.CreateLogger("WelbeRa.Pos.Crash");

            return app;
        }
        finally
        {
            // The finally block disposes the resource stream even if configuration or the build
            // throws. On success, Build has already read the JSON from it.
            stream?.Dispose();
        }
    }

    /// <summary>
    /// Gets API base URL from configuration (defined in appsettings.json).
    /// </summary>
    private static string GetApiBaseUrl(IConfiguration configuration)
    {
        // Environment variable (development/testing override) takes precedence over appsettings.json
        var envUrl = Environment.GetEnvironmentVariable("MODULAR_API_URL");
        // An empty variable counts as unset, so the lookup falls through to the platform keys.
        if (!string.IsNullOrEmpty(envUrl))
            return envUrl;

        // Platform-specific URLs are read from the Production:* keys.
        var platform = DeviceInfo.Platform;

        // Each platform reads its own Production key and, when that key is missing, returns a
        // fixed local development address.
        if (platform == Microsoft.Maui.Devices.DevicePlatform.Android)
        {
            return configuration["Production:ApiSettings:Android"]
                   ?? "http://10.0.2.2:5022";
        }

        if (platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
        {
            return configuration["Production:ApiSettings:iOS"]
                   ?? "http://192.168.0.123:5022";
        }

        if (platform == Microsoft.Maui.Devices.DevicePlatform.WinUI)
        {
            return configuration["Production:ApiSettings:Windows"]
                   ?? "https://localhost:7154";
        }

        // Mac Catalyst reads the same configuration key as iOS.
        if (platform == Microsoft.Maui.Devices.DevicePlatform.MacCatalyst)
        {
            return configuration["Production:ApiSettings:iOS"]
                   ?? "https://localhost:7154";
        }

        // Fallback (not normally reached — MAUI only targets the platforms above)
        return configuration["ApiSettings:BaseUrl"]
               ?? "https://localhost:7154";
    }

    /// <summary>
    /// Returns default configuration dictionary for fallback.
    /// </summary>
    private static Dictionary<string, string?> GetDefaultConfiguration()
    {
        // These values are used only when the embedded JSON is missing. GetApiBaseUrl reads only
        // Production keys, which this dictionary does not have, so it returns a platform's
        // built-in address.
        return new Dictionary<string, string?>
        {
            ["ApiSettings:BaseUrl"] = "https://localhost:7154", // Default API address
            ["ApiSettings:DefaultTimeout"] = "00:00:30",
            // Development settings
            ["Development:ApiSettings:Windows"] = "https://localhost:7154",
            ["Development:ApiSettings:Android"] = "http://10.0.2.2:5022",
            ["Development:ApiSettings:iOS"] = "http://192.168.0.123:5022",
        };
    }

    /// <summary>
    /// This runs before the builder exists. Until Log.Logger is assigned, the Serilog static logger
    /// is silent.
    /// </summary>
    private static void SetupGlobalExceptionHandling()
    {
        AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
        {
            // ExceptionObject is typed as object, so the cast may give null; the message falls
            // back to a fixed text.
            var exception = args.ExceptionObject as Exception;
            if (s_crashLogger != null)
            {
                s_crashLogger.LogCritical(exception, "UNHANDLED EXCEPTION (AppDomain): {Message}", exception?.Message ?? "Unknown error");
            }
            else
            {
                Log.Fatal(exception, "UNHANDLED EXCEPTION (AppDomain): {Message}", exception?.Message ?? "Unknown error");
            }
            // This event usually comes just before the process ends, so both logging stacks are
            // flushed here or their buffered entries would be lost.
            s_loggerFactory?.Dispose();
            Log.CloseAndFlush();
        };

        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) =>
        {
            if (s_crashLogger != null)
                s_crashLogger.LogError(args.Exception, "UNOBSERVED TASK EXCEPTION: {Message}", args.Exception?.Message ?? "Unknown error");
            else
                Log.Error(args.Exception, "UNOBSERVED TASK EXCEPTION: {Message}", args.Exception?.Message ?? "Unknown error");
            // Marking the exception observed stops the runtime from escalating it after it has
            // been logged.
            args.SetObserved();
        };

        // First-chance notifications fire for every throw, including ones caught later, so only
        // three exception types are logged to keep the volume down.
        AppDomain.CurrentDomain.FirstChanceException += (sender, args) =>
        {
            var exception = args.Exception;
            if (exception is System.Net.Http.HttpRequestException || 
                exception is System.InvalidOperationException ||
                exception is NullReferenceException)
            {
                // This writes through the Serilog static logger, so these warnings go to the local
                // file and not through the container's providers.
                Log.Warning(exception, "FIRST CHANCE EXCEPTION: {ExceptionType} - {Message}", 
                    exception.GetType().Name, exception.Message);
            }
        };
    }
}
