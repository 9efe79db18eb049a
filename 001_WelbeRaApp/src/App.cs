using Microsoft.Extensions.DependencyInjection;
using WelbeRa.App.Shared.Services;
using WelbeRa.App.Shared.Services.Offline;

namespace WelbeRa.App;

public partial class App : Application
{
    /// <summary>
    /// Root provider kept so the background tasks can resolve services after the constructor
    /// returns.
    /// </summary>
    private readonly IServiceProvider _services;

    public App(IServiceProvider services)
    {
        _services = services;
        InitializeComponent();

        // Initialize offline services in background (non-blocking)
        Task.Run(async () =>
        {
            // Any exception here is not caught or observed, so a failed offline start stays
            // silent.
            await _services.InitializeOfflineServicesAsync();
        });

        // Check for updates in background (non-blocking)
        Task.Run(CheckForUpdatesAsync);
    }

    /// <summary>
    /// Runs off the UI thread; all failures are swallowed so a missing network never stops the app
    /// from starting.
    /// </summary>
    private async Task CheckForUpdatesAsync()
    {
        try
        {
            var updateService = _services.GetRequiredService<IAppUpdateService>();
            if (!updateService.IsSupported)
                return;

            // If an update has already been downloaded, apply it and restart now
            if (updateService.PendingVersion != null)
            {
                // Applying restarts the app, so a downloaded update always wins over checking for
                // a newer one.
                await updateService.ApplyUpdatesAndRestartAsync();
                return;
            }

            // Any status other than Available, including errors, ends here without downloading.
            var result = await updateService.CheckForUpdateAsync();

            if (result.Status == Shared.Services.UpdateStatus.UpdateAvailable)
            {
                // Silently download in the background so the update is ready on next launch
                await updateService.DownloadUpdateAsync();
            }
        }
        catch
        {
            // Update check failed, try again next launch
        }
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new MainPage())
        {
            Title = "WelbeRa POS"
        };
    }
}
