using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Keeps the till's stored copies fresh in the background, so what it shows offline is as
/// recent as possible: the menus of every service type (downloaded again only when the server
/// reports a change — a product added while offline has to reach this device too) and the
/// branch data of <see cref="BranchDataCache"/>.
///
/// <para>A refresh runs on start, every <see cref="Interval"/>, when the API becomes reachable
/// again and when the sign-in state changes. It needs the server and a signed-in user with a
/// branch; without them it does nothing, and a failure is only logged.</para>
/// </summary>
public sealed class OfflineDataRefresher
{
    /// <summary>How often the background refresh runs.</summary>
    public static readonly TimeSpan Interval = TimeSpan.FromMinutes(10);

    private readonly ConnectivityService _connectivity;
    private readonly AuthService _auth;
    private readonly MenuCacheService _menus;
    private readonly BranchDataCache _branchData;
    private readonly ILogger<OfflineDataRefresher> _logger;

    /// <summary>Lets one refresh run at a time; a request while one runs is dropped.</summary>
    private readonly SemaphoreSlim _running = new(1, 1);
    private Task? _loop;

    public OfflineDataRefresher(
        ConnectivityService connectivity,
        AuthService auth,
        MenuCacheService menus,
        BranchDataCache branchData,
        ILogger<OfflineDataRefresher> logger)
    {
        _connectivity = connectivity;
        _auth = auth;
        _menus = menus;
        _branchData = branchData;
        _logger = logger;
    }

    /// <summary>Starts the background refresh. A second call does nothing.</summary>
    public void Start()
    {
        if (_loop != null) return;
        _connectivity.StatusChanged += OnConnectivityChanged;
        _auth.OnAuthStateChanged += Wake;
        _loop = Task.Run(RunAsync);
    }

    /// <summary>Refreshes every stored copy now, when the server and a signed-in branch allow it.</summary>
    private async Task RefreshNowAsync()
    {
        if (!_connectivity.IsApiReachable || !_auth.IsAuthenticated ||
            !Guid.TryParse(_auth.CurrentBranchId, out var branchId))
            return;

        if (!await _running.WaitAsync(0)) return;
        try
        {
            await _menus.RefreshAllIfChangedAsync(branchId);
            await _branchData.GetPrintersAsync(branchId);
            await _branchData.GetReceiptSettingsAsync(branchId);
            await _branchData.GetTenantSettingsAsync(branchId);
            await _branchData.GetTablesAsync(branchId);
            await _branchData.GetActiveOrdersAsync(branchId);
            await _branchData.GetPaymentMethodsAsync(branchId);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Refreshing the stored copies failed for branch {BranchId}", branchId);
        }
        finally
        {
            _running.Release();
        }
    }

    private void OnConnectivityChanged()
    {
        if (_connectivity.IsApiReachable) Wake();
    }

    private void Wake() => _ = Task.Run(RefreshNowAsync);

    /// <summary>The refresh loop; it runs for the life of the app.</summary>
    private async Task RunAsync()
    {
        using var timer = new PeriodicTimer(Interval);
        do
        {
            await RefreshNowAsync();
        }
        while (await timer.WaitForNextTickAsync());
    }
}
