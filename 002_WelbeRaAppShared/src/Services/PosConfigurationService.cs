/*
 * Keeps the POS branch, currency and device settings as strings in the platform's secure storage.
 * SaveBranchConfigAsync writes the branch and currency values, and IsConfiguredAsync reports the
 * POS as set up only when a parseable GUID branch id and a non-empty currency code are both
 * stored. The read methods catch every exception and return null or false, so a storage failure
 * looks the same as missing settings. ClearConfigAsync removes the branch and currency keys, then
 * clears the offline sign-in and snapshot stores, but leaves the device id and device code in
 * place.
 */
using WelbeRa.Sdk.Interfaces;
using WelbeRa.App.Shared.Services.Offline;

namespace WelbeRa.App.Shared.Services;

public class PosConfigurationService
{
    /// <summary>
    /// These key names are how values are found again in secure storage, so renaming one makes
    /// values already saved under the old name unreadable.
    /// </summary>
    private const string BranchIdKey = "pos_branch_id";
    private const string BranchNameKey = "pos_branch_name";
    private const string DeviceIdKey = "pos_device_id";

    // Server-issued device code — display/audit only.
    private const string DeviceCodeKey = "pos_device_code";
    private const string CurrencySymbolKey = "pos_currency_symbol";
    private const string CurrencyCodeKey = "pos_currency_code";

    private readonly IPlatformContext _platformContext;
    private readonly OfflineSignInStore _offlineSignInStore;
    private readonly OfflineSnapshotStore _snapshots;

    public PosConfigurationService(IPlatformContext platformContext, OfflineSignInStore offlineSignInStore, OfflineSnapshotStore snapshots)
    {
        _platformContext = platformContext;
        _offlineSignInStore = offlineSignInStore;
        _snapshots = snapshots;
    }

    public async Task<bool> IsConfiguredAsync()
    {
        try
        {
            var branchId = await _platformContext.GetSecureValueAsync(BranchIdKey);
            // A value such as "abc" fails Guid.TryParse and counts as unconfigured; branch name
            // and currency symbol are not checked here.
            if (string.IsNullOrEmpty(branchId) || !Guid.TryParse(branchId, out var _))
                return false;

            var currencyCode = await _platformContext.GetSecureValueAsync(CurrencyCodeKey);
            if (string.IsNullOrEmpty(currencyCode))
                return false;

            return true;
        }
        catch
        {
            return false;
        }
    }

    public async Task<(Guid BranchId, string BranchName)?> GetBranchConfigAsync()
    {
        try
        {
            var branchIdStr = await _platformContext.GetSecureValueAsync(BranchIdKey);
            var branchName = await _platformContext.GetSecureValueAsync(BranchNameKey);

            if (!string.IsNullOrEmpty(branchIdStr) && Guid.TryParse(branchIdStr, out var branchId))
            {
                // A missing name falls back to "Unknown Branch", but an unparseable id returns
                // null even when a name is stored.
                return (branchId, branchName ?? "Unknown Branch");
            }

            return null;
        }
        catch
        {
            return null;
        }
    }

    public async Task SaveBranchConfigAsync(Guid branchId, string branchName, string currencySymbol, string currencyCode)
    {
        // Both checks run before any write, so an invalid call leaves the stored settings
        // unchanged.
        if (string.IsNullOrEmpty(currencySymbol))
            throw new ArgumentException("Currency symbol is required", nameof(currencySymbol));
        if (string.IsNullOrEmpty(currencyCode))
            throw new ArgumentException("Currency code is required", nameof(currencyCode));

        // The four writes are separate calls, so if a later one throws, the earlier keys stay
        // written; with the branch id saved but no currency code, IsConfiguredAsync still returns
        // false.
        await _platformContext.SetSecureValueAsync(BranchIdKey, branchId.ToString());
        await _platformContext.SetSecureValueAsync(BranchNameKey, branchName);
        await _platformContext.SetSecureValueAsync(CurrencySymbolKey, currencySymbol);
        await _platformContext.SetSecureValueAsync(CurrencyCodeKey, currencyCode);
    }

    public async Task<string?> GetCurrencySymbolAsync()
    {
        try
        {
            var symbol = await _platformContext.GetSecureValueAsync(CurrencySymbolKey);
            // An empty stored string is returned as null, the same as a missing key.
            return string.IsNullOrEmpty(symbol) ? null : symbol;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Same as <see cref="GetCurrencySymbolAsync"/> but without the null-coercion, for
    /// call sites that need to distinguish "not yet synced" from "genuinely empty".
    /// </summary>
    public async Task<string?> GetCurrencySymbolRawAsync()
    {
        try
        {
            return await _platformContext.GetSecureValueAsync(CurrencySymbolKey);
        }
        catch
        {
            return null;
        }
    }

    public async Task<string?> GetCurrencyCodeAsync()
    {
        try
        {
            var code = await _platformContext.GetSecureValueAsync(CurrencyCodeKey);
            return string.IsNullOrEmpty(code) ? null : code;
        }
        catch
        {
            return null;
        }
    }

    public async Task ClearConfigAsync()
    {
        // These removals are synchronous; the two offline stores are cleared only after all four
        // keys are gone.
        _platformContext.RemoveSecureValue(BranchIdKey);
        _platformContext.RemoveSecureValue(BranchNameKey);
        _platformContext.RemoveSecureValue(CurrencySymbolKey);
        _platformContext.RemoveSecureValue(CurrencyCodeKey);

        await _offlineSignInStore.ClearAllAsync();
        await _snapshots.ClearAsync();
    }

    /// <summary>
    /// Gets or creates a new device ID for this POS instance.
    /// </summary>
    public async Task<string> GetOrCreateDeviceIdAsync()
    {
        try
        {
            var deviceId = await _platformContext.GetSecureValueAsync(DeviceIdKey);
            if (string.IsNullOrEmpty(deviceId))
            {
                // The first call generates and saves a GUID, so later calls return that same id.
                deviceId = Guid.NewGuid().ToString();
                await _platformContext.SetSecureValueAsync(DeviceIdKey, deviceId);
            }
            return deviceId;
        }
        catch
        {
            // This fallback id is never saved, so every failing call returns a different value.
            return Guid.NewGuid().ToString();
        }
    }

    public async Task<string?> GetDeviceCodeAsync()
    {
        try
        {
            var code = await _platformContext.GetSecureValueAsync(DeviceCodeKey);
            return string.IsNullOrEmpty(code) ? null : code;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Nothing is validated; saving an empty code makes GetDeviceCodeAsync return null afterwards.
    /// </summary>
    public Task SaveDeviceCodeAsync(string code) =>
        _platformContext.SetSecureValueAsync(DeviceCodeKey, code);
}
