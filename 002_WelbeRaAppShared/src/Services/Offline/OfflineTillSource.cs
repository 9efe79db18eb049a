using Microsoft.Extensions.DependencyInjection;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Works out whether the till may sell with no connection at all.
///
/// <para>Selling offline needs a signed-in user, a business day that was stored
/// before the connection was lost, and a registered device code.</para>
/// </summary>
public class OfflineTillSource : IOfflineTillSource
{
    /// <summary>
    /// How long a queued order may go unsent before a warning is due.
    /// </summary>
    public static readonly TimeSpan WarnAfter = TimeSpan.FromHours(8);

    /// <summary>
    /// How long this device keeps taking orders while the oldest queued order is
    /// still unsent. Past that, offline selling is refused.
    /// </summary>
    public static readonly TimeSpan StopAfter = TimeSpan.FromHours(48);

    private readonly AuthService _auth;
    private readonly LocalDatabaseService _localDb;
    private readonly IServiceScopeFactory _scopeFactory;

    public OfflineTillSource(
        AuthService auth,
        LocalDatabaseService localDb,
        IServiceScopeFactory scopeFactory)
    {
        _auth = auth;
        _localDb = localDb;
        _scopeFactory = scopeFactory;
    }

    public async Task<OfflineTill> GetAsync()
    {
        // A missing or malformed branch or user ID counts as not signed in.
        if (!Guid.TryParse(_auth.CurrentBranchId, out var branchId) ||
            !Guid.TryParse(_auth.UserId, out var userId))
        {
            throw new OfflineUnavailableException(
                "Sign in on this POS device before working offline.");
        }

        // Refuse to keep selling on top of orders that have not reached the server for too long.
        var oldest = (await _localDb.GetPendingOutboxEntriesAsync(1)).FirstOrDefault();
        // An empty outbox never blocks. Age is measured against UtcNow, so an entry created 49
        // hours ago is past the 48-hour StopAfter and selling is refused.
        if (oldest is not null && DateTime.UtcNow - oldest.CreatedAt > StopAfter)
        {
            throw new OfflineUnavailableException(
                $"This POS device has held unsent sales for more than " +
                $"{StopAfter.TotalHours:0} hours. Connect it to the internet so they reach " +
                $"the server before taking more.");
        }

        var setup = await _localDb.GetSetupStateAsync(branchId);
        // A stored state with an empty business day is treated the same as none.
        if (setup is null || setup.BusinessDayId == Guid.Empty)
        {
            throw new OfflineUnavailableException(
                "This POS device has no business day stored. Orders can be taken offline " +
                "only on a day that was open before the connection was lost.");
        }

        using var scope = _scopeFactory.CreateScope();
        var deviceCode = await scope.ServiceProvider
            .GetRequiredService<PosConfigurationService>()
            .GetDeviceCodeAsync();

        // Whitespace counts as unregistered, because offline order numbers need this code.
        if (string.IsNullOrWhiteSpace(deviceCode))
        {
            throw new OfflineUnavailableException(
                "This POS device has not been registered yet, so it has no order numbers " +
                "of its own. Connect once to register it.");
        }

        // CashDrawerId may be null; having no drawer does not stop offline selling.
        return new OfflineTill(branchId, userId, setup.BusinessDayId, setup.DrawerId, deviceCode);
    }
}
