// Stands in for the backend API of the POS app: its kitchen SignalR hub (/hubs/kitchen), where
// tills join branch and station groups and hear about orders reaching the kitchen.
using Microsoft.AspNetCore.SignalR;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Stubs.Api;

/// <summary>
/// Group membership only; the events are sent by the endpoints through <see cref="Kitchen"/>.
/// The bearer check has already run (the token comes as ?access_token on the socket).
/// </summary>
public class KitchenHub : Hub
{
    public Task JoinBranch(string branchId) => Groups.AddToGroupAsync(Context.ConnectionId, "branch:" + branchId);
    public Task LeaveBranch(string branchId) => Groups.RemoveFromGroupAsync(Context.ConnectionId, "branch:" + branchId);
    public Task JoinStation(string stationId) => Groups.AddToGroupAsync(Context.ConnectionId, "station:" + stationId);
    public Task LeaveStation(string stationId) => Groups.RemoveFromGroupAsync(Context.ConnectionId, "station:" + stationId);
}

// The event shapes the app's KitchenHubService reads (002 Models/SignalR/KitchenEvents.cs). The
// hub's JSON has no enum converter on either side, so enums travel as numbers.
public record KitchenOrderAppearedEvent(Guid OrderId, string? OrderNumber, Guid BranchId, string? TableName,
    string? OrderType, OrderSource OrderSource, DateTime SentAt);

public record KitchenOrderStatusChangedEvent(Guid OrderId, Guid BranchId, OrderStatus NewStatus, DateTime ChangedAt);

/// <summary>Sends kitchen events to the order's branch group and to the stations of its lines.</summary>
public class Kitchen(IHubContext<KitchenHub> hub)
{
    public void OrderAppeared(Order o) => Send(o, "OrderAppearedInKitchen",
        new KitchenOrderAppearedEvent(o.Id, o.Number, o.BranchId, o.TableName, o.Type.ToString(), o.Source, o.SentToKitchenAt ?? DateTime.UtcNow));

    public void StatusChanged(Order o) => Send(o, "OrderStatusChanged",
        new KitchenOrderStatusChangedEvent(o.Id, o.BranchId, o.Status, DateTime.UtcNow));

    private void Send(Order o, string method, object evt)
    {
        var groups = o.Items.Where(l => l.KitchenStationId is not null).Select(l => "station:" + l.KitchenStationId)
            .Distinct().Prepend("branch:" + o.BranchId).ToList();
        // Sent without waiting: the handler holds the store's lock and the send needs none of it.
        _ = hub.Clients.Groups(groups).SendAsync(method, evt);
    }
}
