/*
 * Keeps one SignalR client connection to the kitchen hub, turns each server message into a .NET
 * event, and remembers which station and branch groups the caller wants so they can be joined
 * again. ConnectAsync builds the connection, attaches the message handlers and the reconnect and
 * close callbacks, starts it, and then replays the remembered groups through RejoinGroupsAsync.
 * The join and leave methods update two sets and call hub methods only while Connected. A join
 * made while offline is only recorded and is sent on the next start or reconnect. DisconnectAsync
 * tears the connection down and empties both sets, and DisposeAsync runs it at most once.
 */
using WelbeRa.App.Shared.Models.SignalR;
using WelbeRa.Sdk.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.SignalR;

/// <summary>
/// SignalR service for the Kitchen Display System (KDS).
/// Connects to KitchenHub and listens for order appeared/status change events.
/// Automatically reconnects when connection is lost.
/// </summary>
public class KitchenHubService : IKitchenHubService, IAsyncDisposable
{
    private readonly IPlatformContext _platformContext;
    private readonly IConfiguration _configuration;
    private readonly ILogger<KitchenHubService> _logger;
    /// <summary>
    /// Null until ConnectAsync first runs, and null again after DisconnectAsync; every method
    /// checks it, or its State, before use.
    /// </summary>
    private HubConnection? _hubConnection;
    /// <summary>
    /// Set by DisposeAsync so that a repeated dispose does not call DisconnectAsync again.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// False when no connection exists, and also while the connection is Connecting or
    /// Reconnecting.
    /// </summary>
    public bool IsConnected => _hubConnection?.State == HubConnectionState.Connected;
    
    /// <summary>
    /// These five events are raised from the handlers in RegisterEventHandlers with the received
    /// payload passed on as is.
    /// </summary>
    public event Action<KitchenOrderAppearedEvent>? OnOrderAppearedInKitchen;
    public event Action<KitchenOrderStatusChangedEvent>? OnOrderStatusChanged;
    public event Action<OnlineOrderReceivedEvent>? OnOnlineOrderReceived;
    public event Action? OnRefreshKitchen;
    public event Action<string>? OnPlaySound;
    /// <summary>
    /// Raised with true after a successful start or reconnect, and with false on Reconnecting,
    /// Closed, a failed start and DisconnectAsync.
    /// </summary>
    public event Action<bool>? OnConnectionStateChanged;

    /// <summary>
    /// Wanted group memberships, kept as sets so joining the same Guid twice stores it once;
    /// RejoinGroupsAsync replays them, and DisconnectAsync empties them.
    /// </summary>
    private readonly HashSet<Guid> _joinedStations = new();
    private readonly HashSet<Guid> _joinedBranches = new();

    public KitchenHubService(
        IPlatformContext platformContext,
        IConfiguration configuration,
        ILogger<KitchenHubService> logger)
    {
        _platformContext = platformContext;
        _configuration = configuration;
        _logger = logger;
    }

    public async Task ConnectAsync(CancellationToken cancellationToken = default)
    {
        // Only a null or Disconnected connection leads to a new build; Connected, Connecting and
        // Reconnecting all return here unchanged.
        if (_hubConnection != null && _hubConnection.State != HubConnectionState.Disconnected)
        {
            _logger.LogDebug("SignalR connection already exists in state {State}", _hubConnection.State);
            return;
        }

        // TrimEnd keeps the join to a single slash: a base ending in "/" and one without both give
        // the same hub URL.
        var baseUrl = _configuration["ApiSettings:BaseUrl"] ?? "https://localhost:7154";
        var hubUrl = $"{baseUrl.TrimEnd('/')}/hubs/kitchen";
        
        _logger.LogInformation("Connecting to Kitchen SignalR hub at {HubUrl}", hubUrl);

        _hubConnection = new HubConnectionBuilder()
            .WithUrl(hubUrl, options =>
            {
                // The client asks for a token on each connection attempt, reconnects included, so
                // it picks up whatever token the platform context holds at that moment.
                options.AccessTokenProvider = async () =>
                {
                    return await _platformContext.GetAccessTokenAsync();
                };
            })
            .WithAutomaticReconnect(new[] 
            { 
                TimeSpan.Zero, 
                TimeSpan.FromSeconds(2), 
                TimeSpan.FromSeconds(5), 
                TimeSpan.FromSeconds(10), 
                TimeSpan.FromSeconds(30) 
            })
            .Build();

        // Register event handlers
        RegisterEventHandlers();

        // Handle reconnection events
        _hubConnection.Reconnecting += error =>
        {
            _logger.LogWarning(error, "SignalR connection lost, attempting to reconnect...");
            OnConnectionStateChanged?.Invoke(false);
            return Task.CompletedTask;
        };

        // A reconnect gives the client a new connection ID, and server groups are kept per
        // connection, so the groups are sent again here; the true event fires before that rejoin
        // finishes.
        _hubConnection.Reconnected += async connectionId =>
        {
            _logger.LogInformation("SignalR reconnected with connection ID {ConnectionId}", connectionId);
            OnConnectionStateChanged?.Invoke(true);
            
            // Rejoin groups after reconnection
            await RejoinGroupsAsync();
        };

        // Fires when the retries run out and also when StopAsync is called, so DisconnectAsync can
        // lead to false being raised twice.
        _hubConnection.Closed += error =>
        {
            _logger.LogWarning(error, "SignalR connection closed");
            OnConnectionStateChanged?.Invoke(false);
            return Task.CompletedTask;
        };

        try
        {
            // Handlers and callbacks are attached before the start, so no message sent right after
            // connecting goes unhandled.
            await _hubConnection.StartAsync(cancellationToken);
            _logger.LogInformation("Successfully connected to Kitchen SignalR hub");
            // Sends the joins that were recorded while offline; it runs before the true event, so
            // listeners see a connection that is already in its groups.
            await RejoinGroupsAsync();
            OnConnectionStateChanged?.Invoke(true);
        }
        catch (Exception ex)
        {
            // The connection object stays in the field in Disconnected state, so a later
            // ConnectAsync passes the guard and builds a new one.
            _logger.LogError(ex, "Failed to connect to Kitchen SignalR hub");
            OnConnectionStateChanged?.Invoke(false);
            throw;
        }
    }

    /// <summary>
    /// Each string must match the method name the server sends. This runs once per built
    /// connection, because every ConnectAsync creates a fresh HubConnection.
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (_hubConnection == null) return;

        _hubConnection.On<KitchenOrderAppearedEvent>("OrderAppearedInKitchen", evt =>
        {
            _logger.LogDebug("Received OrderAppearedInKitchen: {OrderNumber}", evt.OrderNumber);
            OnOrderAppearedInKitchen?.Invoke(evt);
        });

        _hubConnection.On<KitchenOrderStatusChangedEvent>("OrderStatusChanged", evt =>
        {
            _logger.LogDebug("Received OrderStatusChanged: {OrderId} → {NewStatus}", evt.OrderId, evt.NewStatus);
            OnOrderStatusChanged?.Invoke(evt);
        });

        _hubConnection.On<OnlineOrderReceivedEvent>("OnlineOrderReceived", evt =>
        {
            _logger.LogDebug("Received OnlineOrderReceived: {OrderNumber}", evt.OrderNumber);
            OnOnlineOrderReceived?.Invoke(evt);
        });

        _hubConnection.On("RefreshKitchen", () =>
        {
            _logger.LogDebug("Received RefreshKitchen");
            OnRefreshKitchen?.Invoke();
        });

        _hubConnection.On<string>("PlaySound", soundName =>
        {
            _logger.LogDebug("Received PlaySound: {SoundName}", soundName);
            OnPlaySound?.Invoke(soundName);
        });
    }

    /// <summary>
    /// Each group is tried on its own. A failure is logged and the ID stays in its set, so it is
    /// tried again on the next reconnect. Nothing happens unless the connection is Connected.
    /// </summary>
    private async Task RejoinGroupsAsync()
    {
        if (_hubConnection == null || _hubConnection.State != HubConnectionState.Connected)
        {
            return;
        }

        // Rejoin all previously joined stations
        foreach (var stationId in _joinedStations.ToList())
        {
            try
            {
                await _hubConnection.InvokeAsync("JoinStation", stationId.ToString());
                _logger.LogDebug("Rejoined station {StationId}", stationId);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to rejoin station {StationId}", stationId);
            }
        }

        // Rejoin all previously joined branches
        foreach (var branchId in _joinedBranches.ToList())
        {
            try
            {
                await _hubConnection.InvokeAsync("JoinBranch", branchId.ToString());
                _logger.LogDebug("Rejoined branch {BranchId}", branchId);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to rejoin branch {BranchId}", branchId);
            }
        }
    }

    /// <summary>
    /// With no connection this only clears the sets and raises false. Because the sets are cleared,
    /// a later ConnectAsync rejoins nothing until the caller joins again.
    /// </summary>
    public async Task DisconnectAsync()
    {
        if (_hubConnection != null)
        {
            _logger.LogInformation("Disconnecting from Kitchen SignalR hub");
            await _hubConnection.StopAsync();
            await _hubConnection.DisposeAsync();
            _hubConnection = null;
        }

        _joinedStations.Clear();
        _joinedBranches.Clear();
        OnConnectionStateChanged?.Invoke(false);
    }

    /// <summary>
    /// Join a kitchen station group to receive order notifications for that station.
    /// Tracks stationId so it can be rejoined after reconnection.
    /// </summary>
    public async Task JoinStationAsync(Guid stationId)
    {
        // Connecting and Reconnecting states also take this path, so a join made mid-reconnect is
        // deferred rather than sent.
        if (_hubConnection?.State != HubConnectionState.Connected)
        {
            _logger.LogWarning("Cannot join station - not connected");
            // The station is recorded but no join is sent now. It is replayed by
            // RejoinGroupsAsync, which runs on Reconnected and after ConnectAsync starts the
            // connection.
            _joinedStations.Add(stationId);
            return;
        }

        try
        {
            // The ID is recorded only after the server call succeeds; if it fails, the exception
            // is rethrown and the station is not retried on reconnect.
            await _hubConnection.InvokeAsync("JoinStation", stationId.ToString());
            _joinedStations.Add(stationId);
            _logger.LogInformation("Joined kitchen station {StationId}", stationId);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to join station {StationId}", stationId);
            throw;
        }
    }

    /// <summary>
    /// Leave a kitchen station group.
    /// </summary>
    public async Task LeaveStationAsync(Guid stationId)
    {
        // Removed before any server call, so the station is never rejoined later, even when
        // offline or when the leave call fails.
        _joinedStations.Remove(stationId);

        if (_hubConnection?.State != HubConnectionState.Connected)
        {
            return;
        }

        try
        {
            await _hubConnection.InvokeAsync("LeaveStation", stationId.ToString());
            _logger.LogInformation("Left kitchen station {StationId}", stationId);
        }
        catch (Exception ex)
        {
            // Leave failures are logged and swallowed, while join failures are rethrown.
            _logger.LogWarning(ex, "Failed to leave station {StationId}", stationId);
        }
    }

    /// <summary>
    /// Join a branch-wide group to receive online orders before they are assigned to a station.
    /// Tracks branchId so it can be rejoined after reconnection.
    /// </summary>
    public async Task JoinBranchAsync(Guid branchId)
    {
        if (_hubConnection?.State != HubConnectionState.Connected)
        {
            _logger.LogWarning("Cannot join branch - not connected");
            // Same deferral as for stations: the branch is kept for the next connect or reconnect,
            // and nothing is sent to the server now.
            _joinedBranches.Add(branchId);
            return;
        }

        try
        {
            // As with stations, the branch is recorded only once the server accepts the join.
            await _hubConnection.InvokeAsync("JoinBranch", branchId.ToString());
            _joinedBranches.Add(branchId);
            _logger.LogInformation("Joined branch {BranchId}", branchId);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to join branch {BranchId}", branchId);
            throw;
        }
    }

    /// <summary>
    /// Leave a branch-wide group.
    /// </summary>
    public async Task LeaveBranchAsync(Guid branchId)
    {
        // Removed first, so a failed or skipped leave still stops the branch from being rejoined.
        _joinedBranches.Remove(branchId);

        if (_hubConnection?.State != HubConnectionState.Connected)
        {
            return;
        }

        try
        {
            await _hubConnection.InvokeAsync("LeaveBranch", branchId.ToString());
            _logger.LogInformation("Left branch {BranchId}", branchId);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to leave branch {BranchId}", branchId);
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_isDisposed)
        {
            return;
        }

        // The flag is set before the await, so a second call that starts during the disconnect
        // returns early.
        _isDisposed = true;
        await DisconnectAsync();
    }
}
