using WelbeRa.App.Shared.Models.SignalR;

namespace WelbeRa.App.Shared.Services.SignalR;

/// <summary>
/// Real-time connection to the kitchen hub: order and kitchen events for the joined stations and
/// branches.
/// </summary>
public interface IKitchenHubService
{
    /// <summary>True while the hub connection is open.</summary>
    bool IsConnected { get; }

    /// <summary>An order reached the kitchen.</summary>
    event Action<KitchenOrderAppearedEvent>? OnOrderAppearedInKitchen;

    /// <summary>An order's kitchen status changed.</summary>
    event Action<KitchenOrderStatusChangedEvent>? OnOrderStatusChanged;

    /// <summary>An online order came in.</summary>
    event Action<OnlineOrderReceivedEvent>? OnOnlineOrderReceived;

    /// <summary>The kitchen view should reload.</summary>
    event Action? OnRefreshKitchen;

    /// <summary>A sound should be played; the argument names it.</summary>
    event Action<string>? OnPlaySound;

    /// <summary>The connection opened (true) or closed (false).</summary>
    event Action<bool>? OnConnectionStateChanged;

    /// <summary>Opens the hub connection unless one already exists.</summary>
    Task ConnectAsync(CancellationToken cancellationToken = default);

    /// <summary>Closes the hub connection and forgets the joined groups.</summary>
    Task DisconnectAsync();

    /// <summary>Joins a kitchen station's group.</summary>
    Task JoinStationAsync(Guid stationId);

    /// <summary>Leaves a kitchen station's group.</summary>
    Task LeaveStationAsync(Guid stationId);

    /// <summary>Joins a branch's group.</summary>
    Task JoinBranchAsync(Guid branchId);

    /// <summary>Leaves a branch's group.</summary>
    Task LeaveBranchAsync(Guid branchId);
}
