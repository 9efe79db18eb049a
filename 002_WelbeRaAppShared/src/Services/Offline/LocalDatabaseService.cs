using SQLite;
using WelbeRa.App.Shared.Models.Offline;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// The POS device's own SQLite database: the outbox of changes waiting for the server, the
/// orders kept on the device, the confirmed setup per branch, stored snapshots, offline sign-in
/// profiles and the device's order-number sequence.
///
/// <para>Every call first makes sure the tables exist, so a caller that runs before
/// <see cref="InitializeAsync"/> has finished still finds them.</para>
/// </summary>
public class LocalDatabaseService
{
    private readonly SQLiteAsyncConnection _db;
    private Task? _init;

    /// <param name="databasePath">The database file; without one, <c>offline.db</c> in the
    /// user's local application data folder.</param>
    public LocalDatabaseService(string? databasePath)
    {
        // Opened without FullMutex, so each call holds the connection's lock: the till's saves and
        // the sync engine's writes then never open a transaction inside one another.
        _db = new SQLiteAsyncConnection(databasePath ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "offline.db"),
            SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
    }

    /// <summary>Creates the tables that do not exist yet. Runs once; later calls share that run.</summary>
    public Task InitializeAsync() => _init ??= _db.CreateTablesAsync(CreateFlags.None,
        typeof(OutboxEntry), typeof(LocalOrder), typeof(CachedSetupState),
        typeof(CachedSnapshot), typeof(OfflineStaffProfile), typeof(OfflineSetting));

    private async Task<SQLiteAsyncConnection> DbAsync()
    {
        await InitializeAsync();
        return _db;
    }

    // ------------------------------------------------------------------ outbox

    /// <summary>The oldest pending entries, in delivery order, at most <paramref name="limit"/>.</summary>
    public async Task<List<OutboxEntry>> GetPendingOutboxEntriesAsync(int limit) =>
        await (await DbAsync()).Table<OutboxEntry>()
            .Where(e => e.Status == OutboxStatus.Pending)
            .OrderBy(e => e.Seq)
            .Take(limit)
            .ToListAsync();

    /// <summary>The entries in <paramref name="status"/>, in delivery order.</summary>
    public async Task<List<OutboxEntry>> GetOutboxEntriesAsync(OutboxStatus status) =>
        await (await DbAsync()).Table<OutboxEntry>()
            .Where(e => e.Status == status)
            .OrderBy(e => e.Seq)
            .ToListAsync();

    public async Task<int> CountOutboxEntriesAsync(OutboxStatus status) =>
        await (await DbAsync()).Table<OutboxEntry>().CountAsync(e => e.Status == status);

    /// <summary>Writes the given entries back, in one transaction.</summary>
    public async Task UpdateOutboxEntriesAsync(IEnumerable<OutboxEntry> entries) =>
        await (await DbAsync()).UpdateAllAsync(entries);

    /// <summary>Deletes delivered entries completed more than <paramref name="keepFor"/> ago.</summary>
    public async Task DeleteDoneOutboxEntriesAsync(TimeSpan keepFor)
    {
        DateTime? cutoff = DateTime.UtcNow - keepFor;
        await (await DbAsync()).Table<OutboxEntry>()
            .DeleteAsync(e => e.Status == OutboxStatus.Done && e.CompletedAt < cutoff);
    }

    /// <summary>True while the order has an entry that has not been delivered (pending or refused).</summary>
    public async Task<bool> HasUnsentEntriesAsync(Guid orderId) =>
        await (await DbAsync()).Table<OutboxEntry>()
            .CountAsync(e => e.OrderId == orderId && e.Status != OutboxStatus.Done) > 0;

    // ------------------------------------------------------------------ local orders

    public async Task<LocalOrder?> GetLocalOrderAsync(Guid orderId) =>
        await (await DbAsync()).FindAsync<LocalOrder>(orderId);

    /// <summary>The branch's orders kept on this device, oldest first.</summary>
    public async Task<List<LocalOrder>> GetLocalOrdersAsync(Guid branchId) =>
        await (await DbAsync()).Table<LocalOrder>()
            .Where(o => o.BranchId == branchId)
            .OrderBy(o => o.CreatedAt)
            .ToListAsync();

    public async Task DeleteLocalOrderAsync(Guid orderId) =>
        await (await DbAsync()).DeleteAsync<LocalOrder>(orderId);

    /// <summary>
    /// Stores the order and queues its outbox entries in one transaction, so neither is kept
    /// without the other.
    /// </summary>
    public async Task SaveLocalOrderAndEnqueueAsync(LocalOrder order, IEnumerable<OutboxEntry> entries) =>
        await (await DbAsync()).RunInTransactionAsync(db =>
        {
            db.InsertOrReplace(order);
            foreach (var entry in entries)
                db.Insert(entry);
        });

    // ------------------------------------------------------------------ setup state

    public async Task<CachedSetupState?> GetSetupStateAsync(Guid branchId) =>
        await (await DbAsync()).FindAsync<CachedSetupState>(branchId);

    /// <summary>Stores the setup, replacing the one kept for its branch.</summary>
    public async Task SaveSetupStateAsync(CachedSetupState state) =>
        await (await DbAsync()).InsertOrReplaceAsync(state);

    public async Task DeleteSetupStateAsync(Guid branchId) =>
        await (await DbAsync()).DeleteAsync<CachedSetupState>(branchId);

    // ------------------------------------------------------------------ snapshots

    public async Task<CachedSnapshot?> GetSnapshotAsync(string key) =>
        await (await DbAsync()).FindAsync<CachedSnapshot>(key);

    /// <summary>Stores the snapshot, replacing the one kept under its key.</summary>
    public async Task SaveSnapshotAsync(CachedSnapshot snapshot) =>
        await (await DbAsync()).InsertOrReplaceAsync(snapshot);

    public async Task DeleteSnapshotAsync(string key) =>
        await (await DbAsync()).DeleteAsync<CachedSnapshot>(key);

    public async Task DeleteAllSnapshotsAsync() =>
        await (await DbAsync()).DeleteAllAsync<CachedSnapshot>();

    // ------------------------------------------------------------------ staff profiles

    public async Task<List<OfflineStaffProfile>> GetStaffProfilesAsync() =>
        await (await DbAsync()).Table<OfflineStaffProfile>().ToListAsync();

    /// <summary>
    /// The profiles whose normalized username or email equals <paramref name="normalizedName"/>.
    /// </summary>
    public async Task<List<OfflineStaffProfile>> GetStaffProfilesBySignInNameAsync(string normalizedName) =>
        await (await DbAsync()).Table<OfflineStaffProfile>()
            .Where(p => p.NormalizedUsername == normalizedName || p.NormalizedEmail == normalizedName)
            .ToListAsync();

    /// <summary>Stores the profile, replacing the one kept for its user.</summary>
    public async Task SaveStaffProfileAsync(OfflineStaffProfile profile) =>
        await (await DbAsync()).InsertOrReplaceAsync(profile);

    public async Task DeleteStaffProfileAsync(string userId) =>
        await (await DbAsync()).DeleteAsync<OfflineStaffProfile>(userId);

    public async Task DeleteAllStaffProfilesAsync() =>
        await (await DbAsync()).DeleteAllAsync<OfflineStaffProfile>();

    // ------------------------------------------------------------------ order sequence

    /// <summary>
    /// Takes the next number of this device's order sequence: one past the last one taken or
    /// remembered.
    /// </summary>
    public async Task<int> TakeNextOrderSequenceAsync()
    {
        var next = 0;
        await (await DbAsync()).RunInTransactionAsync(db =>
        {
            next = ReadLastOrderSequence(db) + 1;
            WriteLastOrderSequence(db, next);
        });
        return next;
    }

    /// <summary>
    /// Raises the sequence to <paramref name="lastOrderNumber"/> when that is further on, so
    /// numbers the server has already seen from this device are not issued again.
    /// </summary>
    public async Task RememberLastOrderSequenceAsync(int lastOrderNumber) =>
        await (await DbAsync()).RunInTransactionAsync(db =>
        {
            if (lastOrderNumber > ReadLastOrderSequence(db))
                WriteLastOrderSequence(db, lastOrderNumber);
        });

    private static int ReadLastOrderSequence(SQLiteConnection db) =>
        int.TryParse(db.Find<OfflineSetting>(OfflineSettingKeys.LastOrderNumber)?.Value, out var last) ? last : 0;

    private static void WriteLastOrderSequence(SQLiteConnection db, int value) =>
        db.InsertOrReplace(new OfflineSetting { Key = OfflineSettingKeys.LastOrderNumber, Value = value.ToString() });
}
