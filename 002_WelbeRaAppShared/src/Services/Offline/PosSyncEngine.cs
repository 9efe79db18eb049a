using System.Net.Http;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Devices;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Sync;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// The POS's background worker for the offline mode. Changes made on the till are kept in the
/// device's own database (<see cref="LocalDatabaseService"/>) as outbox rows
/// (<see cref="OutboxEntry"/>). This engine watches the outbox and, whenever the server is
/// reachable, sends the waiting rows in batches.
///
/// A round that cannot reach the server or cannot be sent leaves every entry pending; the next
/// attempt starts again from the oldest waiting row. Only an entry-by-entry refusal from the
/// server (see <see cref="PosSyncBatchResult"/>) marks a row as rejected, where it waits for
/// the operator.
/// </summary>
public class PosSyncEngine : IAsyncDisposable
{
    /// <summary>
    /// Rows taken per request; a round keeps taking batches of this size until one batch stops it.
    /// </summary>
    public const int BatchSize = 50;

    /// <summary>How often the background loop runs a round.</summary>
    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(30);

    /// <summary>Finished <see cref="OutboxEntry"/> rows are trimmed this long after syncing.</summary>
    public static readonly TimeSpan KeepDoneFor = TimeSpan.FromDays(3);

    /// <summary>How a stored row is read back.</summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly LocalDatabaseService _localDb;
    private readonly ConnectivityService _connectivity;
    private readonly OfflineOrderBook _book;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<PosSyncEngine> _logger;

    /// <summary>
    /// Lets only one round run at a time; SyncNowAsync only tries it with a zero wait, so a second
    /// caller returns rather than queueing.
    /// </summary>
    private readonly SemaphoreSlim _running = new(1, 1);
    private readonly CancellationTokenSource _stop = new();
    private Task? _loop;
    /// <summary>
    /// Set to 1 by Wake and swapped back to 0 by the running round, so a wake that lands while a
    /// round holds the semaphore is not lost.
    /// </summary>
    private int _wakeRequested;

    public PosSyncEngine(
        LocalDatabaseService localDb,
        ConnectivityService connectivity,
        OfflineOrderBook book,
        IServiceScopeFactory scopeFactory,
        ILogger<PosSyncEngine> logger)
    {
        _localDb = localDb;
        _connectivity = connectivity;
        _book = book;
        _scopeFactory = scopeFactory;
        _logger = logger;
    }

    /// <summary>Entries still waiting to be sent.</summary>
    public int PendingCount { get; private set; }

    /// <summary>Entries the server has refused, awaiting the operator's decision.</summary>
    public int RejectedCount { get; private set; }

    /// <summary>True while a round of the sync is on.</summary>
    public bool IsSyncing { get; private set; }

    /// <summary>When the last sync round got through.</summary>
    public DateTime? LastSyncedAt { get; private set; }

    /// <summary>What the last sync found; null when it worked.</summary>
    public string? LastError { get; private set; }

    /// <summary>
    /// True while there is anything in the till that has not been answered for — a waiting
    /// change, or a refusal no one has looked at.
    /// </summary>
    public bool HasUnsyncedWork => PendingCount > 0 || RejectedCount > 0;

    /// <summary>Raised whenever the counts or the sync state change; subscribers re-render.</summary>
    public event Action? StateChanged;

    public void Start()
    {
        // A second Start would subscribe the handlers twice and run a second loop.
        if (_loop != null) return;
        _connectivity.StatusChanged += OnConnectivityChanged;
        _book.Changed += Wake;
        _loop = Task.Run(() => RunAsync(_stop.Token));
    }

    /// <summary>
    /// Asks for an early round. Fire and forget: a failed round changes nothing on disk and the
    /// next round starts again from the oldest waiting row.
    /// </summary>
    public void Wake()
    {
        // Raised before the round is started so that, if a round is already running, its loop
        // condition sees the request and goes round once more.
        Interlocked.Exchange(ref _wakeRequested, 1);

        _ = Task.Run(async () =>
        {
            try
            {
                await SyncNowAsync(_stop.Token);
            }
            catch (OperationCanceledException)
            {
                // The device shut the sync down; the waiting rows keep for the next start.
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Offline sync round failed");
            }
        });
    }

    /// <summary>
    /// Sends what is waiting, right now, for as long as there is anything to send and the
    /// server is reachable. Safe to call at any time; while a round is already running the
    /// call returns at once.
    /// </summary>
    public async Task SyncNowAsync(CancellationToken cancellationToken = default)
    {
        if (!await _running.WaitAsync(0, cancellationToken)) return;

        try
        {
            do
            {
                // Cleared before the round, so only wakes that come in while it runs cause another
                // pass.
                Interlocked.Exchange(ref _wakeRequested, 0);

                // Go again if a wake came in during the round.
                await RunRoundAsync(cancellationToken);
            }
            // Exchange reads and clears the flag in one step; the loop ends once the server is
            // unreachable or nothing is pending, even if a wake came in.
            while (Interlocked.Exchange(ref _wakeRequested, 0) == 1 && _connectivity.IsApiReachable
                   && PendingCount > 0);
        }
        finally
        {
            // Cleared before the semaphore is released, so a new round can set it again without
            // this finally overwriting it.
            IsSyncing = false;
            _running.Release();
            // Runs after the release, so counts are refreshed and StateChanged raised even when
            // the round threw.
            await RefreshCountsAsync();
        }
    }

    /// <summary>
    /// The operator has looked at a rejected order and asked for it to be sent again.
    /// </summary>
    public async Task RetryOrderAsync(Guid orderId)
    {
        var rejected = (await _localDb.GetOutboxEntriesAsync(OutboxStatus.Rejected))
            .Where(e => e.OrderId == orderId)
            .ToList();
        foreach (var entry in rejected)
        {
            entry.Status = OutboxStatus.Pending;
            entry.ErrorCode = null;
            entry.LastError = null;
        }

        // With no rejected rows for this order the list is empty and only the counts and the wake
        // follow.
        await _localDb.UpdateOutboxEntriesAsync(rejected);
        await RefreshCountsAsync();
        Wake();
    }

    public async Task RefreshCountsAsync()
    {
        PendingCount = await _localDb.CountOutboxEntriesAsync(OutboxStatus.Pending);
        RejectedCount = await _localDb.CountOutboxEntriesAsync(OutboxStatus.Rejected);
        StateChanged?.Invoke();
    }

    private async Task RunRoundAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            // Rows still marked Rejected in memory here are the ones SendAsync refused locally;
            // they are written back with the batch.
            var pending = await _localDb.GetPendingOutboxEntriesAsync(BatchSize);
            if (pending.Count == 0)
            {
                // An empty queue counts as a success, so an error from an earlier round is
                // cleared.
                LastError = null;
                await _localDb.DeleteDoneOutboxEntriesAsync(KeepDoneFor);
                return;
            }

            // Not reachable: leave everything pending.
            if (!_connectivity.IsApiReachable) return;

            IsSyncing = true;
            StateChanged?.Invoke();

            var outcome = await SendAsync(pending, cancellationToken);
            await RefreshCountsAsync();

            // Ends the round after a batch that failed, answered nothing new, or asked for a
            // resend; otherwise the next batch is read.
            if (!outcome.KeepGoing) return;
        }
    }

    /// <summary>
    /// Sends one batch and writes the server's answer back onto the outbox rows.
    /// Returns whether to continue with the next batch: true only when something was answered
    /// and nothing was asked to be sent again.
    /// </summary>
    private async Task<BatchOutcome> SendAsync(List<OutboxEntry> pending, CancellationToken cancellationToken)
    {
        var entries = new List<PosSyncEntry>(pending.Count);
        foreach (var pendingRow in pending)
        {
            // A row whose JSON is the literal null comes back as null here; a malformed row throws
            // out of the round instead.
            var entry = JsonSerializer.Deserialize<PosSyncEntry>(pendingRow.EntryJson, Json);
            if (entry == null)
            {
                // A row we can no longer read is not a problem a retry fixes; refuse it rather
                // than letting it hold the queue up.
                pendingRow.Status = OutboxStatus.Rejected;
                pendingRow.ErrorCode = "POS_SYNC_ENTRY_INVALID";
                pendingRow.LastError = "The stored entry could not be read.";
                continue;
            }

            entries.Add(entry);
        }

        using var scope = _scopeFactory.CreateScope();
        var configuration = scope.ServiceProvider.GetRequiredService<PosConfigurationService>();
        var client = scope.ServiceProvider.GetRequiredService<IPosSyncClient>();

        // Checked before sending because every entry is keyed by this device; without it the batch
        // stays pending.
        if (!Guid.TryParse(await configuration.GetOrCreateDeviceIdAsync(), out var deviceKey))
        {
            LastError = "This POS device has no valid device id.";
            return new(false);
        }

        Result<PosSyncBatchResult>? result;
        try
        {
            result = await client.SendBatchAsync(new PosSyncBatchRequest
            {
                DeviceKey = deviceKey,
                SentAt = DateTime.UtcNow,
                Entries = entries
            }, cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // No answer at all: nothing in the database changes, so the batch is retried in full.
            _logger.LogWarning(ex, "Sending {Count} offline entries failed", entries.Count);
            LastError = "Could not send the waiting sales. They will be sent once you are signed in and connected.";
            return new(false);
        }

        // Reaching here means no exception, so result is treated as non-null from this point.
        if (!result.IsSuccess || result.Data == null)
        {
            // The whole batch failed: leave the rows pending and try again later.
            LastError = ServerUnreachable.Is(result)
                ? null
                : result.Errors?.FirstOrDefault() ?? "The server did not accept the waiting sales.";
            _logger.LogWarning("Offline sync batch failed: {Code} {Errors}", result.ErrorCode,
                string.Join("; ", result.Errors ?? []));
            return new(false);
        }

        return await ApplyResultsAsync(pending, result.Data);
    }

    /// <summary>
    /// Writes the answers onto the outbox rows, in the order the rows were sent.
    /// </summary>
    private async Task<BatchOutcome> ApplyResultsAsync(List<OutboxEntry> pending, PosSyncBatchResult result)
    {
        // ToDictionary throws if the server returns the same EntryId twice, which fails the round
        // before any row is written.
        var byEntryId = result.Entries.ToDictionary(r => r.EntryId);

        // Orders with a refused entry in this batch. An entry behind one of them that the
        // server asks to send again is refused as well, so it does not wait in vain.
        var rejectedOrders = new HashSet<Guid>();
        // Orders with an entry in this batch that the server asked to send again; later entries
        // of these orders wait with it rather than being refused.
        var resendOrders = new HashSet<Guid>();
        var progressed = false;
        var stop = false;
        var now = DateTime.UtcNow;

        foreach (var row in pending)
        {
            // Rows refused during deserialising were never sent, so they have no answer; they
            // still block later entries of the same order.
            if (row.Status == OutboxStatus.Rejected)
            {
                rejectedOrders.Add(row.OrderId);
                progressed = true;
                continue;
            }

            // An entry the server did not answer stays pending without counting an attempt.
            if (!byEntryId.TryGetValue(row.EntryId, out var entryResult)) continue;

            row.Attempts++;
            switch (entryResult.Outcome)
            {
                case PosSyncEntryOutcome.Applied:
                // A duplicate means the server already holds the entry, so it is finished just
                // like a fresh success.
                case PosSyncEntryOutcome.Duplicate:
                    row.Status = OutboxStatus.Done;
                    row.CompletedAt = now;
                    row.Flags = (int) entryResult.Flags;
                    row.ErrorCode = null;
                    row.LastError = null;
                    progressed = true;
                    break;

                case PosSyncEntryOutcome.Rejected:
                    row.Status = OutboxStatus.Rejected;
                    row.ErrorCode = entryResult.ErrorCode;
                    row.LastError = entryResult.Message;
                    rejectedOrders.Add(row.OrderId);
                    progressed = true;
                    break;

                default:
                    // Order matters: because rows are walked oldest first, an earlier refusal in
                    // this batch is already in rejectedOrders when a later entry of that order is
                    // reached.
                    if (rejectedOrders.Contains(row.OrderId)
                        || (entryResult.ErrorCode == "POS_SYNC_WAITING_FOR_EARLIER_ENTRY" && !resendOrders.Contains(row.OrderId)))
                    {
                        // Something from this order was refused; sending it again would only
                        // be refused the same way, so the operator has to look at it.
                        row.Status = OutboxStatus.Rejected;
                        row.ErrorCode = "POS_SYNC_WAITING_FOR_EARLIER_ENTRY";
                        row.LastError = "Waiting for an earlier change to this order that the server refused.";
                        rejectedOrders.Add(row.OrderId);
                        progressed = true;
                    }
                    else
                    {
                        // Try again in the next round, in the same order.
                        row.ErrorCode = entryResult.ErrorCode;
                        row.LastError = entryResult.Message;
                        // The row stays Pending; only ErrorCode and LastError record why.
                        resendOrders.Add(row.OrderId);
                        stop = true;
                    }
                    break;
            }
        }

        // Written even when stop is set, so answers already given are never sent again.
        await _localDb.UpdateOutboxEntriesAsync(pending);

        await _localDb.RememberLastOrderSequenceAsync(result.LastOrderNumber);

        LastSyncedAt = now;
        LastError = stop ? "The server asked for some sales to be sent again; they will be." : null;

        // An order is dropped from the till's copy only once none of its rows is left unsent.
        var synced = pending.Select(p => p.OrderId).Distinct().ToList();
        await ReleaseSyncedOrdersAsync(synced);

        _logger.LogInformation(
            "Offline sync: {Done} done, {Rejected} refused, {Waiting} to send again",
            pending.Count(p => p.Status == OutboxStatus.Done),
            pending.Count(p => p.Status == OutboxStatus.Rejected),
            pending.Count(p => p.Status == OutboxStatus.Pending));

        // A batch with no change at all would be read again unchanged, so the round stops rather
        // than spin.
        return new(progressed && !stop);
    }

    private async Task ReleaseSyncedOrdersAsync(IReadOnlyCollection<Guid> orderIds)
    {
        var finished = new List<LocalOrder>();
        foreach (var orderId in orderIds)
        {
            // An order with any row still waiting keeps its local copy so the till can show it.
            if (await _localDb.HasUnsentEntriesAsync(orderId)) continue;

            var local = await _localDb.GetLocalOrderAsync(orderId);
            if (local != null) finished.Add(local);
        }

        if (finished.Count == 0) return;

        using (var scope = _scopeFactory.CreateScope())
        {
            // The orders may have changed on the server since the till saved its copies, so
            // each branch's open orders are fetched once to refresh the cache.
            var cache = scope.ServiceProvider.GetRequiredService<BranchDataCache>();
            foreach (var branchId in finished.Select(l => l.BranchId).Distinct())
            {
                try
                {
                    // Only the fetch matters here; a failure is logged and the local copies are
                    // deleted all the same.
                    await cache.GetActiveOrdersAsync(branchId);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Fetching open orders after a sync failed for branch {BranchId}", branchId);
                }
            }
        }

        foreach (var local in finished)
        {
            await _localDb.DeleteLocalOrderAsync(local.OrderId);
        }

        // Changed is wired to Wake, so this starts one more round, which the flag folds into the
        // current one.
        _book.RaiseChanged();
    }

    private async Task RunAsync(CancellationToken cancellationToken)
    {
        // Gives the UI correct counts before the first round, which needs the server.
        await RefreshCountsAsync();

        using var timer = new PeriodicTimer(Interval);
        try
        {
            do
            {
                try
                {
                    // The heartbeat follows the sync so it reports the counts that round left.
                    await SyncNowAsync(cancellationToken);
                    await SendHeartbeatAsync(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Leaving here skips the timer wait, so the loop ends on the first
                    // cancellation.
                    return;
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Offline sync round failed");
                }
            }
            while (await timer.WaitForNextTickAsync(cancellationToken));
        }
        catch (OperationCanceledException)
        {
            // Shutting down.
        }
    }

    /// <summary>
    /// Tells the server how many waiting and refused entries this device holds and since when
    /// it has been offline. A miss is only logged.
    /// </summary>
    private async Task SendHeartbeatAsync(CancellationToken cancellationToken)
    {
        if (!_connectivity.IsApiReachable) return;

        try
        {
            using var scope = _scopeFactory.CreateScope();
            var auth = scope.ServiceProvider.GetService<AuthService>();
            // Without a signed-in user the heartbeat is skipped silently.
            if (auth == null || string.IsNullOrEmpty(auth.UserId)) return;

            var configuration = scope.ServiceProvider.GetRequiredService<PosConfigurationService>();
            if (!Guid.TryParse(await configuration.GetOrCreateDeviceIdAsync(), out var deviceKey)) return;

            var client = scope.ServiceProvider.GetRequiredService<IPosDeviceClient>();
            await client.HeartbeatAsync(new PosDeviceHeartbeatRequest
            {
                DeviceKey = deviceKey,
                PendingCount = PendingCount,
                RejectedCount = RejectedCount,
                OfflineSince = _connectivity.OfflineSince
            }, cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _logger.LogDebug(ex, "POS device heartbeat failed");
        }
    }

    private void OnConnectivityChanged()
    {
        if (_connectivity.IsApiReachable)
        {
            Wake();
            return;
        }

        // Going offline needs no round; subscribers only redraw the status.
        StateChanged?.Invoke();
    }

    public async ValueTask DisposeAsync()
    {
        _connectivity.StatusChanged -= OnConnectivityChanged;
        _book.Changed -= Wake;
        // Handlers are removed first so no new Wake starts after the token is cancelled.
        _stop.Cancel();

        if (_loop != null)
        {
            try
            {
                await _loop;
            }
            catch (OperationCanceledException)
            {
                // The loop shut down.
            }
        }

        // Disposed only after the loop has ended, because the loop still reads the token.
        _stop.Dispose();
    }

    private sealed record BatchOutcome(bool KeepGoing);
}

/// <summary>
/// Tells a failure to reach the server apart from any other failed request.
/// </summary>
public static class ServerUnreachable
{
    private const string NetworkErrorCode = "NetworkError";
    private const string TimeoutErrorCode = "TimeoutError";

    /// <summary>
    /// True when the failure says the server could not be reached at all.
    /// </summary>
    public static bool Is<T>(Result<T> result)
        => !result.IsSuccess &&
           result.ErrorCode is NetworkErrorCode or TimeoutErrorCode;
}

/// <summary>
/// Builds a board row (<see cref="OrderBoardItemDto"/>) from a stored order.
/// </summary>
public static class StoredOrderMapping
{
    public static OrderBoardItemDto ToBoardItem(this OrderDto order)
    {
        return new OrderBoardItemDto
        {
            Id = order.Id,
            OrderNumber = order.OrderNumber,
            Type = order.Type,
            Source = order.Source,
            Status = order.Status,
            TableId = order.TableId,
            TableName = order.TableName,
            CustomerName = order.CustomerName,
            AssignedEmployeeId = order.AssignedEmployeeId,
            GuestCount = order.GuestCount,
            TotalAmount = order.TotalAmount,
            BalanceDue = order.BalanceDue,
            IsPaid = order.IsPaid,
            IsOnHold = order.IsOnHold,
            HeldAt = order.HeldAt,
            SentToKitchenAt = order.SentToKitchenAt,
            EstimatedPreparationTime = order.EstimatedPreparationTime,
            CreatedBy = order.CreatedBy,
            CreatedOn = order.CreatedOn
        };
    }
}
