using Microsoft.Extensions.Logging;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.POS.Devices;
using WelbeRa.App.Shared.Services.Offline;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Registers this POS device with the cloud (server-side). Companion to
/// <see cref="PosConfigurationService"/>, which owns the *local* device identity
/// (GUID + human code) this links via <c>DeviceKey</c>.
/// Swallows all failures — a registration failure must not block POS start-up.
/// If the server hands back a different display code than the one cached locally,
/// the fresh value wins and is persisted.
/// </summary>
public class PosDeviceRegistrationService
{
    private readonly PosConfigurationService _posConfig;
    private readonly IPosDeviceClient _deviceClient;
    private readonly IAppUpdateService _appUpdateService;
    private readonly LocalDatabaseService _localDb;
    private readonly ILogger<PosDeviceRegistrationService> _logger;

    public PosDeviceRegistrationService(
        PosConfigurationService posConfig,
        IPosDeviceClient deviceClient,
        IAppUpdateService appUpdateService,
        LocalDatabaseService localDb,
        ILogger<PosDeviceRegistrationService> logger)
    {
        _posConfig = posConfig;
        _deviceClient = deviceClient;
        _appUpdateService = appUpdateService;
        _localDb = localDb;
        _logger = logger;
    }

    /// <summary>
    /// Registers (or re-registers) this device for <paramref name="branchId"/>. Returns
    /// the authoritative display code, or <c>null</c> if registration didn't complete
    /// (device id unusable, offline, server error, …) so callers can fall back to
    /// whatever code is already cached.
    /// </summary>
    public async Task<string?> RegisterAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        try
        {
            var rawDeviceId = await _posConfig.GetOrCreateDeviceIdAsync();
            // An id from storage that is not a GUID, or a read that fails, is not replaced here.
            // Registration stays skipped until that stored value changes.
            if (!Guid.TryParse(rawDeviceId, out var deviceKey))
            {
                _logger.LogWarning("POS device registration skipped: stored device id {DeviceId} is not a GUID", rawDeviceId);
                return null;
            }

            var result = await _deviceClient.RegisterAsync(new RegisterPosDeviceRequest
            {
                DeviceKey = deviceKey,
                BranchId = branchId,
                Platform = GetPlatform(),
                AppVersion = _appUpdateService.CurrentVersion
            }, cancellationToken);

            // A successful result with no data is treated as a failure. Null error lists are
            // logged as an empty string.
            if (!result.IsSuccess || result.Data == null)
            {
                _logger.LogWarning("POS device registration failed for branch {BranchId}: {Errors}",
                    branchId, string.Join("; ", result.Errors ?? new List<string>()));
                return null;
            }

            var serverCode = result.Data.Code;
            var cachedCode = await _posConfig.GetDeviceCodeAsync();
            // A first-time save happens silently. Only replacing an existing cached code is logged
            // as a warning.
            if (cachedCode != serverCode)
            {
                if (cachedCode != null)
                    _logger.LogWarning("Device code changed from {OldCode} to {NewCode} for device {DeviceKey}", cachedCode, serverCode, deviceKey);
                await _posConfig.SaveDeviceCodeAsync(serverCode);
            }

            // Mirror the server's last-issued order for this device so ids the server
            // handed out while we were offline don't get re-issued once we're online.
            await _localDb.RememberLastOrderSequenceAsync(result.Data.LastOrderNumber);

            _logger.LogInformation("POS device registered as {Code} for branch {BranchId}", serverCode, branchId);
            return serverCode;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "POS device registration failed for branch {BranchId}", branchId);
            return null;
        }
    }

    /// <summary>
    /// The checks run in this order and return on the first match. Any other OS is reported as
    /// "Unknown", not rejected.
    /// </summary>
    private static string GetPlatform()
    {
        if (OperatingSystem.IsWindows()) return "Windows";
        if (OperatingSystem.IsAndroid()) return "Android";
        if (OperatingSystem.IsIOS()) return "iOS";
        if (OperatingSystem.IsMacCatalyst()) return "MacCatalyst";
        return "Unknown";
    }
}
