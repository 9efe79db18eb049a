/*
 * Tests two offline building blocks directly, without the app fixture: the local database's outbox
 * and the API connectivity probe. The outbox test saves orders together with their entries in
 * single calls and reads the pending entries back. It then shows that a save breaking a uniqueness
 * rule leaves neither the order nor any entry behind. The connectivity test points the probe at a
 * free loopback port, later brings up a listener on that port, and watches the reachability flag,
 * the offline time and the change event.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging.Abstractions;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Tests;

/// <summary>
/// The rules the offline jobs rest on: the device's outbox and the API reachability probe.
/// </summary>
public class OfflineRulesTests
{
    /// <summary>
    /// EntryId defaults to a new Guid, and passing one in lets a test reuse an id on purpose.
    /// </summary>
    private static OutboxEntry Entry(Guid orderId, Guid? entryId = null) => new()
    {
        EntryId = entryId ?? Guid.NewGuid(),
        Kind = PosSyncEntryKind.CreateOrder,
        OrderId = orderId,
        Status = OutboxStatus.Pending,
        CreatedAt = DateTime.UtcNow,
    };

    private static LocalOrder Order(Guid branchId) =>
        new() { OrderId = Guid.NewGuid(), BranchId = branchId, CreatedAt = DateTime.UtcNow };

    [Fact]
    public async Task Outbox_is_read_oldest_first_and_an_order_is_saved_with_its_entries_or_not_at_all()
    {
        // A fresh file name on every run means the outbox starts empty.
        var db = new LocalDatabaseService(Path.Combine(Path.GetTempPath(), $"outbox-{Guid.NewGuid():N}.db"));
        var branch = Guid.NewGuid();
        var first = Order(branch);
        var second = Order(branch);
        var shared = Guid.NewGuid();
        await db.SaveLocalOrderAndEnqueueAsync(first, [Entry(first.OrderId, shared), Entry(first.OrderId)]);
        await db.SaveLocalOrderAndEnqueueAsync(second, [Entry(second.OrderId)]);

        var pending = await db.GetPendingOutboxEntriesAsync(10);
        // Entries come back in save order, with both of the first order's entries ahead of the
        // second order's, and their Seq values rise in the same order.
        Assert.Equal([first.OrderId, first.OrderId, second.OrderId], pending.Select(e => e.OrderId));
        Assert.Equal(pending.Select(e => e.Seq).Order(), pending.Select(e => e.Seq));

        // The second entry repeats a dedupe key, so the whole save is refused.
        var third = Order(branch);
        await Assert.ThrowsAnyAsync<Exception>(() =>
            db.SaveLocalOrderAndEnqueueAsync(third, [Entry(third.OrderId), Entry(third.OrderId, shared)]));
        // After the throw, the order row must be absent too, and the pending count stays at the
        // three entries saved earlier.
        Assert.Null(await db.GetLocalOrderAsync(third.OrderId));
        Assert.False(await db.HasUnsentEntriesAsync(third.OrderId));
        Assert.Equal(3, await db.CountOutboxEntriesAsync(OutboxStatus.Pending));
    }

    [Fact]
    public async Task Connectivity_goes_offline_with_a_time_and_back_online_without_one()
    {
        // Binding to port 0 lets the OS pick a free port, and stopping at once leaves that port
        // with nothing answering, so the first check fails.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        var connectivity = new ConnectivityService($"http://127.0.0.1:{port}", NullLogger<ConnectivityService>.Instance);
        var changes = 0;
        connectivity.StatusChanged += () => changes++;

        await connectivity.CheckNowAsync();
        Assert.False(connectivity.IsApiReachable);
        Assert.NotNull(connectivity.OfflineSince);

        using var api = new HttpListener();
        api.Prefixes.Add($"http://127.0.0.1:{port}/api/health/");
        api.Start();
        // The listener answers exactly one request with 200, and the second check sends that
        // request.
        var answer = Task.Run(async () =>
        {
            var context = await api.GetContextAsync();
            context.Response.StatusCode = 200;
            context.Response.Close();
        });
        await connectivity.CheckNowAsync();
        await answer;
        Assert.True(connectivity.IsApiReachable);
        Assert.Null(connectivity.OfflineSince);
        // One event for going offline and one for coming back.
        Assert.Equal(2, changes);
    }
}
