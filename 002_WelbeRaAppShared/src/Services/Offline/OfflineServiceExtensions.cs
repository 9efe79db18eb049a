using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Extension methods for registering offline support services.
/// </summary>
public static class OfflineServiceExtensions
{
    /// <summary>
    /// Adds offline support services to the service collection.
    /// </summary>
    /// <param name="apiBaseUrl">The API base URL for connectivity checking.</param>
    public static IServiceCollection AddOfflineSupport(
        this IServiceCollection services,
        string apiBaseUrl,
        string databasePath = null)
    {
        // Database
        services.AddSingleton(sp => new LocalDatabaseService(databasePath));

        // Connectivity
        services.AddSingleton(sp =>
        {
            // The logger is resolved inside the factory because the API base URL must be passed in
            // by hand, which rules out plain type registration.
            var logger = sp.GetRequiredService<ILogger<ConnectivityService>>();
            return new ConnectivityService(apiBaseUrl, logger);
        });

        // Cache
        services.AddSingleton<OfflineSnapshotStore>();
        services.AddSingleton<MenuCacheService>();
        services.AddSingleton<BranchDataCache>();
        services.AddSingleton<OfflineDataRefresher>();
        services.AddSingleton<OfflineSignInStore>();

        // Offline read-model sources
        services.AddSingleton<IOfflineTillSource, OfflineTillSource>();
        services.AddSingleton<OfflineOrderBook>();

        // Sync
        services.AddSingleton<PosSyncEngine>();

        // Returned so registrations can be chained.
        return services;
    }

    /// <summary>
    /// Initializes offline services (call after building service provider).
    /// </summary>
    /// <remarks>
    /// <see cref="LocalDatabaseService.InitializeAsync"/> completes before
    /// <see cref="OfflineDataRefresher"/> and <see cref="PosSyncEngine"/> are started.
    /// </remarks>
    public static async Task InitializeOfflineServicesAsync(this IServiceProvider services)
    {
        // Connectivity monitoring starts first and does not wait on the database, so it can begin
        // checking the API while the database is still being set up.
        var connectivity = services.GetRequiredService<ConnectivityService>();
        connectivity.Start();

        var database = services.GetRequiredService<LocalDatabaseService>();
        // Awaited so the database is fully initialised before the refresher and sync engine start;
        // starting them earlier could let them touch tables that do not yet exist.
        await database.InitializeAsync();

        var refresher = services.GetRequiredService<OfflineDataRefresher>();
        refresher.Start();

        var sync = services.GetRequiredService<PosSyncEngine>();
        sync.Start();
    }
}
