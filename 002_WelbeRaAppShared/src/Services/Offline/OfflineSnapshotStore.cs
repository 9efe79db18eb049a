using System.Text.Json;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.Shared.Models.Common;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Reads and writes the POS device's stored copies — the menu, the payment methods,
/// the denominations, and so on — so the till can keep showing them when the server
/// cannot be reached.
///
/// <para>This store only answers "what do we hold" and "here is a fresh answer"; it
/// does not know which data exists or who may have it in hand.</para>
///
/// <para>When the server cannot be reached, <see cref="FetchAsync{T}"/> answers from
/// here (<see cref="Stored{T}.IsLive"/> = <c>false</c>). The copy it returns is the
/// one an earlier fetch saved.</para>
/// </summary>
public class OfflineSnapshotStore
{
    private readonly LocalDatabaseService _db;
    private readonly ConnectivityService _connectivity;
    private readonly ILogger<OfflineSnapshotStore> _logger;

    public OfflineSnapshotStore(
        LocalDatabaseService db,
        ConnectivityService connectivity,
        ILogger<OfflineSnapshotStore> logger)
    {
        _db = db;
        _connectivity = connectivity;
        _logger = logger;
    }

    /// <summary>
    /// What the device stores under <paramref name="key"/>, or <c>null</c> when
    /// nothing has been stored there. A stored copy that no longer reads back — the
    /// shape changed, or the data is damaged — is discarded and reported as nothing.
    /// </summary>
    public async Task<Stored<T>?> GetAsync<T>(string key)
    {
        var cached = await _db.GetSnapshotAsync(key);
        if (cached is null)
            return null;

        try
        {
            var value = JsonSerializer.Deserialize<T>(cached.Json);
            // A stored JSON null reads back as nothing, but unlike an unreadable copy it is left
            // in place.
            if (value is null)
                return null;

            // The column may read back as Unspecified even when it was written as UTC.
            // It is always UTC here, so say so rather than handing the caller a time
            // that might be compared as local.
            return new Stored<T>(
                value,
                DateTime.SpecifyKind(cached.ConfirmedAt, DateTimeKind.Utc),
                IsLive: false,
                cached.Version);
        }
        catch (JsonException ex)
        {
            _logger.LogWarning(ex, "Stored {Key} could not be read; discarding it", key);
            // Deleting it makes later reads return null straight away instead of failing on the
            // same data again; the next successful fetch stores a fresh copy.
            await _db.DeleteSnapshotAsync(key);
            return null;
        }
    }

    /// <summary>
    /// Stores <paramref name="value"/> under <paramref name="key"/>, stamped with the
    /// time of saving in UTC.
    /// </summary>
    public async Task<Stored<T>> SaveAsync<T>(string key, T value, DateTime? version = null)
    {
        // One clock reading is both stored and returned, so the caller's ConfirmedAt matches what
        // a later GetAsync reports.
        var confirmedAt = DateTime.UtcNow;
        await _db.SaveSnapshotAsync(new CachedSnapshot
        {
            Key = key,
            Json = JsonSerializer.Serialize(value),
            ConfirmedAt = confirmedAt,
            Version = version,
        });
        return new Stored<T>(value, confirmedAt, IsLive: true, version);
    }

    /// <summary>Drops what is stored under <paramref name="key"/>.</summary>
    public Task RemoveAsync(string key) => _db.DeleteSnapshotAsync(key);

    /// <summary>
    /// Drops every stored copy.
    /// </summary>
    public Task ClearAsync() => _db.DeleteAllSnapshotsAsync();

    /// <summary>
    /// Gets fresh data with <paramref name="fetch"/>, keeps it, and hands it back. When
    /// no fresh answer can be had, the stored copy is returned instead with
    /// <see cref="Stored{T}.IsLive"/> = <c>false</c>.
    ///
    /// <para>A server answer that is a refusal rather than <see cref="ServerUnreachable"/>
    /// is logged as a warning before the stored copy is used.</para>
    ///
    /// <para>Returns <c>null</c> only when there is no fresh answer and nothing stored.</para>
    /// </summary>
    public async Task<Stored<T>?> FetchAsync<T>(
        string key, Func<Task<Result<T>>> fetch)
    {
        // When the API is known to be unreachable, fetch is not tried at all.
        if (_connectivity.IsApiReachable)
        {
            try
            {
                var result = await fetch();
                // A success with no data counts as no answer, so the stored copy is kept rather
                // than overwritten.
                if (result.IsSuccess && result.Data is not null)
                    return await SaveAsync(key, result.Data);

                // Results that ServerUnreachable.Is recognises fall back without logging; any
                // other failure is logged.
                if (!ServerUnreachable.Is(result))
                    _logger.LogWarning(
                        "Fetching {Key} failed ({Code}: {Error}); using the stored copy",
                        key, result.ErrorCode, result.Errors?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                // SaveAsync runs inside this try, so a failed save also lands here, and the older
                // stored copy is returned instead of the fresh data.
                _logger.LogWarning(ex, "Fetching {Key} failed; using the stored copy", key);
            }
        }

        return await GetAsync<T>(key);
    }
}
