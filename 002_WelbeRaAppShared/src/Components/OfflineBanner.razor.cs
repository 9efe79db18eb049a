/*
 * Subscribes to the connectivity and sync services' change events when initialized and re-renders
 * whenever either fires, then unsubscribes on disposal; computed properties turn the offline start
 * time and pending count into banner text.
 */
using WelbeRa.App.Shared.Services.Offline;
using Microsoft.AspNetCore.Components;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// Banner shown while the POS device works offline,
/// or while offline changes are still waiting to be sent / have been rejected.
/// </summary>
public partial class OfflineBanner : ComponentBase, IDisposable
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;
    [Inject] private PosSyncEngine SyncEngine { get; set; } = default!;
    [Inject] private ConnectivityService Connectivity { get; set; } = default!;

    private bool _checking;

    protected override void OnInitialized()
    {
        Connectivity.StatusChanged += OnStatusChanged;
        SyncEngine.StateChanged += OnStatusChanged;
    }

    /// <summary>
    /// The services may raise events off the renderer's thread, so the re-render goes through
    /// InvokeAsync.
    /// </summary>
    private void OnStatusChanged()
        => InvokeAsync(StateHasChanged);

    private void OpenUnsynced() => Navigation.NavigateTo("/unsynced");

    private async Task CheckNow()
    {
        // The finally clears the flag even if the check throws.
        _checking = true;
        try { await Connectivity.CheckNowAsync(); }
        finally { _checking = false; }
    }

    private string SinceText =>
        Connectivity.OfflineSince is { } since ? $" since {since.ToLocalTime():HH:mm}" : string.Empty;

    /// <summary>
    /// Warns only when changes are pending and the outage exceeds WarnAfter; with zero pending, no
    /// warning appears however long offline.
    /// </summary>
    private bool OfflineTooLong =>
        SyncEngine.PendingCount > 0
        && Connectivity.OfflineSince is { } since
        && DateTime.UtcNow - since.ToUniversalTime() > OfflineTillSource.WarnAfter;

    private string WaitingText => SyncEngine.PendingCount switch
    {
        0 => " and sent when the connection is back",
        1 => " · 1 change waiting to be sent",
        _ => $" · {SyncEngine.PendingCount} changes waiting to be sent",
    };

    /// <summary>
    /// Detaching both handlers stops the services from calling back into a removed component.
    /// </summary>
    public void Dispose()
    {
        Connectivity.StatusChanged -= OnStatusChanged;
        SyncEngine.StateChanged -= OnStatusChanged;
    }
}
