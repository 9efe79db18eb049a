/*
 * Keeps per-user offline sign-in profiles in the local database, so staff can sign in again
 * without a network using a PIN. SaveAsync hashes the PIN and bundles it with tokens, tenant,
 * permissions and duties into a JSON payload. ProtectAsync encrypts that payload with a device key
 * from GetKeyAsync before it is stored. VerifyAsync and VerifyUserAsync find a profile and pass it
 * to VerifyProfileAsync, which checks lock and expiry, decrypts, verifies the PIN and either
 * records a failure or returns a Session. GetApproversAsync decrypts every usable profile in a
 * branch to find users holding a given permission.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Authentication;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Holds one lazily loaded 64-byte device key in _key, shared by every encrypt and decrypt call on
/// the instance.
/// </summary>
public sealed class OfflineSignInStore
{
    /// <summary>
    /// Name under which the base64 key is kept in the platform's secure storage.
    /// </summary>
    private const string KeyStorageName = "offline_profiles_key";

    /// <summary>
    /// The 64-byte key is split into an AES-256 key (first 32 bytes) and an HMAC-SHA256 key (last
    /// 32 bytes).
    /// </summary>
    private const int EncryptionKeyBytes = 32;
    private const int MacKeyBytes = 32;
    private const int IvBytes = 16;
    private const int TagBytes = 32;

    private readonly LocalDatabaseService _database;
    private readonly IPlatformContext _platformContext;
    private readonly ILogger<OfflineSignInStore> _logger;

    /// <summary>
    /// Null until the first GetKeyAsync call finishes, then reused for the lifetime of the
    /// instance.
    /// </summary>
    private byte[]? _key;
    /// <summary>
    /// Allows only one caller at a time to load or create the key.
    /// </summary>
    private readonly SemaphoreSlim _keyLock = new(1, 1);

    public OfflineSignInStore(
        LocalDatabaseService database,
        IPlatformContext platformContext,
        ILogger<OfflineSignInStore> logger)
    {
        _database = database;
        _platformContext = platformContext;
        _logger = logger;
    }

    /// <summary>
    /// Data captured at an online sign-in, passed to SaveAsync. The raw Pin is only hashed and
    /// never stored.
    /// </summary>
    public sealed record Capture(
        Guid UserId,
        string Username,
        string? Email,
        string DisplayName,
        string TenantId,
        Guid BranchId,
        string Pin,

        string AccessToken,
        string RefreshToken,
        DateTime AccessTokenExpiresAt,
        DateTime RefreshTokenExpiresAt,

        IReadOnlyCollection<string> Permissions,
        IReadOnlyCollection<string> Duties);

    /// <summary>
    /// Never throws. Any failure, including the browser check in ProtectAsync, is logged and the
    /// profile is simply not saved.
    /// </summary>
    public async Task SaveAsync(Capture capture)
    {
        try
        {
            // The PIN hash runs on the thread pool because it iterates
            // PinVerifier.DefaultIterations times and would otherwise block the caller.
            var pin = await Task.Run(() => PinVerifier.Create(capture.Pin, PinVerifier.DefaultIterations));

            // Only these fields are encrypted. Identity, branch, expiry and attempt counters stay
            // readable in the profile so lookups and lock checks need no key.
            var secrets = new Secrets(
                Pin: pin,
                TenantId: capture.TenantId,

                AccessToken: capture.AccessToken,
                RefreshToken: capture.RefreshToken,
                AccessTokenExpiresAt: capture.AccessTokenExpiresAt,

                Permissions: capture.Permissions.ToList(),
                Duties: capture.Duties.ToList());

            // A fresh profile starts with zero failed attempts, so saving after an online sign-in
            // clears any earlier lock count.
            var profile = new OfflineStaffProfile
            {
                UserId = capture.UserId.ToString(),
                NormalizedUsername = OfflineStaffProfile.NormalizeUsername(capture.Username),
                NormalizedEmail = OfflineStaffProfile.NormalizeEmail(capture.Email),
                DisplayName = capture.DisplayName,
                BranchId = capture.BranchId,
                RefreshTokenExpiresAt = capture.RefreshTokenExpiresAt,
                LastOnlineSignInAt = DateTime.UtcNow,
                FailedAttempts = 0,
                ProtectedPayload = await ProtectAsync(JsonSerializer.SerializeToUtf8Bytes(secrets)),
            };

            await _database.SaveStaffProfileAsync(profile);
            _logger.LogInformation("Saved offline sign-in profile for user {UserId}", capture.UserId);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Could not save offline sign-in profile for user {UserId}", capture.UserId);
        }
    }

    public async Task<Result> VerifyAsync(string signInName, string pin, Guid branchId)
    {
        // The typed text is normalized as a username and the lookup is left to the database.
        // SignInName.Pick then chooses one candidate by matching it against either the normalized
        // username or the normalized email.
        var typed = OfflineStaffProfile.NormalizeUsername(signInName);
        var candidates = await _database.GetStaffProfilesBySignInNameAsync(typed);
        var profile = SignInName.Pick(candidates, typed, p => p.NormalizedUsername, p => p.NormalizedEmail);

        // A profile in another branch gives the same NotAvailable answer as no profile at all.
        if (profile is null || profile.BranchId != branchId)
        {
            return new Result(Status.NotAvailable);
        }

        return await VerifyProfileAsync(profile, pin);
    }

    public async Task<IReadOnlyList<OfflineApprover>> GetApproversAsync(
        Guid branchId, IReadOnlyCollection<string> permissions)
    {
        var approvers = new List<OfflineApprover>();
        var now = DateTime.UtcNow;

        // Locked, expired or other-branch profiles are filtered out before decrypting, so only
        // candidates that pass these checks pay the crypto cost.
        foreach (var profile in await _database.GetStaffProfilesAsync())
        {
            if (profile.BranchId != branchId || profile.IsLocked || profile.HasExpired(now))
            {
                continue;
            }

            var secrets = await ReadSecretsAsync(profile);
            // Unreadable profiles are skipped but left in place here. Only VerifyProfileAsync
            // removes them.
            if (secrets is null)
            {
                continue;
            }

            // A user qualifies when any of their stored permissions equals any requested
            // permission, ignoring case.
            var canApprove = secrets.Permissions.Any(p =>
                permissions.Contains(p, StringComparer.OrdinalIgnoreCase));

            if (canApprove)
            {
                approvers.Add(new OfflineApprover(Guid.Parse(profile.UserId), profile.DisplayName));
            }
        }

        return approvers.OrderBy(a => a.DisplayName).ToList();
    }

    public async Task<Result> VerifyUserAsync(Guid userId, string pin, Guid branchId)
    {
        // Matches on the string form of the Guid, the same userId.ToString() form that SaveAsync
        // stores.
        var profile = (await _database.GetStaffProfilesAsync())
            .FirstOrDefault(p => p.UserId == userId.ToString() && p.BranchId == branchId);

        return profile is null
            ? new Result(Status.NotAvailable)
            : await VerifyProfileAsync(profile, pin);
    }

    /// <summary>
    /// Returns null instead of throwing for a bad key, tampered ciphertext, bad base64 or bad JSON.
    /// </summary>
    private async Task<Secrets?> ReadSecretsAsync(OfflineStaffProfile profile)
    {
        try
        {
            return JsonSerializer.Deserialize<Secrets>(await UnprotectAsync(profile.ProtectedPayload));
        }
        catch (Exception ex) when (ex is CryptographicException or JsonException or FormatException)
        {
            _logger.LogWarning(ex,
                "Offline sign-in profile for user {UserId} could not be read", profile.UserId);
            return null;
        }
    }

    /// <summary>
    /// Lock is checked before expiry, so a locked, expired profile reports Locked.
    /// </summary>
    private async Task<Result> VerifyProfileAsync(OfflineStaffProfile profile, string pin)
    {
        if (profile.IsLocked)
        {
            return new Result(Status.Locked);
        }

        if (profile.HasExpired(DateTime.UtcNow))
        {
            return new Result(Status.Expired);
        }

        Secrets? secrets;
        try
        {
            var plaintext = await UnprotectAsync(profile.ProtectedPayload);
            secrets = JsonSerializer.Deserialize<Secrets>(plaintext);
        }
        catch (Exception ex) when (ex is CryptographicException or JsonException or FormatException)
        {
            // A payload that fails to decrypt or parse can never verify. It is deleted, so the
            // user has to sign in online again.
            _logger.LogWarning(ex,
                "Offline sign-in profile for user {UserId} could not be read; removing it", profile.UserId);
            await _database.DeleteStaffProfileAsync(profile.UserId);
            return new Result(Status.NotAvailable);
        }

        if (secrets is null)
        {
            return new Result(Status.NotAvailable);
        }

        var pinOk = await Task.Run(() => PinVerifier.Verify(pin, secrets.Pin));
        if (!pinOk)
        {
            // The incremented count is saved before the result is built, so the attempt is counted
            // even if the caller ignores the result.
            profile.RecordFailedAttempt();
            await _database.SaveStaffProfileAsync(profile);
            _logger.LogWarning("Wrong offline PIN for user {UserId} ({Attempts} of {Max})",
                profile.UserId, profile.FailedAttempts, OfflineStaffProfile.MaxFailedAttempts);

            return profile.IsLocked
                ? new Result(Status.Locked)
                : new Result(Status.WrongPin, AttemptsLeft: profile.AttemptsLeft);
        }

        // Saves again only when there is a count to clear, which avoids a write on every
        // successful sign-in.
        if (profile.FailedAttempts > 0)
        {
            profile.ResetFailedAttempts();
            await _database.SaveStaffProfileAsync(profile);
        }

        var session = new Session(
            Guid.Parse(profile.UserId),
            profile.DisplayName,
            secrets.TenantId,

            secrets.AccessToken,
            secrets.RefreshToken,
            secrets.AccessTokenExpiresAt,

            secrets.Permissions,
            secrets.Duties);

        return new Result(Status.SignedIn, Session: session);
    }

    public enum Status
    {
        SignedIn,

        NotAvailable,

        Expired,

        Locked,

        WrongPin,
    }

    public sealed record Session(
        Guid UserId,
        string DisplayName,
        string TenantId,

        string AccessToken,
        string RefreshToken,
        DateTime AccessTokenExpiresAt,

        IReadOnlyList<string> Permissions,
        IReadOnlyList<string> Duties);

    /// <summary>
    /// AttemptsLeft is set only for WrongPin and stays 0 otherwise. Session is set only for
    /// SignedIn.
    /// </summary>
    public sealed record Result(Status Status, Session? Session = null, int AttemptsLeft = 0);

    private sealed record Secrets(
        PinVerifier.PinCheckValue Pin,
        string TenantId,

        string AccessToken,
        string RefreshToken,
        DateTime AccessTokenExpiresAt,

        List<string> Permissions,
        List<string> Duties);

    public sealed record OfflineApprover(Guid UserId, string DisplayName);

    public async Task<IReadOnlyList<Guid>> GetUserIdsAsync()
    {
        var profiles = await _database.GetStaffProfilesAsync();
        // User ids that are not valid Guids are dropped, and so is Guid.Empty itself.
        return profiles.Select(p => Guid.TryParse(p.UserId, out var id) ? id : Guid.Empty)
            .Where(id => id != Guid.Empty)
            .ToList();
    }

    public async Task RemoveAsync(Guid userId)
    {
        await _database.DeleteStaffProfileAsync(userId.ToString());
        _logger.LogInformation("Removed offline sign-in profile for user {UserId}", userId);
    }

    public Task ClearAllAsync() => _database.DeleteAllStaffProfilesAsync();

    /// <summary>
    /// Output is base64 of IV (16) + AES-CBC ciphertext + HMAC tag (32). For example, 100 bytes of
    /// JSON pad to 112, giving a 160-byte blob and 216 base64 characters.
    /// </summary>
    private async Task<string> ProtectAsync(byte[] plaintext)
    {
        if (OperatingSystem.IsBrowser())
        {
            throw new PlatformNotSupportedException("Offline sign-in is not available in a browser.");
        }

        var key = await GetKeyAsync();
        var encryptionKey = key[..EncryptionKeyBytes];
        var macKey = key[EncryptionKeyBytes..];

        using var aes = Aes.Create();
        aes.Key = encryptionKey;
        var iv = RandomNumberGenerator.GetBytes(IvBytes);
        var ciphertext = aes.EncryptCbc(plaintext, iv, PaddingMode.PKCS7);

        // The tag covers the IV and the ciphertext, so changing either one makes UnprotectAsync
        // reject the payload before any decryption.
        var tag = HMACSHA256.HashData(macKey, iv.Concat(ciphertext).ToArray());
        return Convert.ToBase64String(iv.Concat(ciphertext).Concat(tag).ToArray());
    }

    private async Task<byte[]> UnprotectAsync(string protectedPayload)
    {
        if (OperatingSystem.IsBrowser())
        {
            throw new PlatformNotSupportedException("Offline sign-in is not available in a browser.");
        }

        var key = await GetKeyAsync();
        var encryptionKey = key[..EncryptionKeyBytes];
        var macKey = key[EncryptionKeyBytes..];

        var blob = Convert.FromBase64String(protectedPayload);
        // The minimum accepted length is 16+16+32 = 64 bytes. PKCS7 always yields at least one
        // 16-byte block, so a shorter blob cannot be genuine.
        if (blob.Length < IvBytes + IvBytes + TagBytes)
        {
            throw new CryptographicException("Protected payload is too short.");
        }

        var iv = blob[..IvBytes];
        var ciphertext = blob[IvBytes..^TagBytes];
        var tag = blob[^TagBytes..];

        var expectedTag = HMACSHA256.HashData(macKey, iv.Concat(ciphertext).ToArray());
        // The comparison takes the same time whether the tags differ early or late.
        if (!CryptographicOperations.FixedTimeEquals(tag, expectedTag))
        {
            throw new CryptographicException("Protected payload failed its integrity check.");
        }

        using var aes = Aes.Create();
        aes.Key = encryptionKey;
        return aes.DecryptCbc(ciphertext, iv, PaddingMode.PKCS7);
    }

    /// <summary>
    /// Double-checked loading: the fast path skips the lock once _key is set, and the second check
    /// inside the lock stops two waiters from creating two keys.
    /// </summary>
    private async Task<byte[]> GetKeyAsync()
    {
        if (_key is not null)
        {
            return _key;
        }

        await _keyLock.WaitAsync();
        try
        {
            if (_key is not null)
            {
                return _key;
            }

            var existing = await _platformContext.GetSecureValueAsync(KeyStorageName);
            if (!string.IsNullOrEmpty(existing))
            {
                var bytes = Convert.FromBase64String(existing);
                // A stored value of the wrong length is treated as absent. A new key then replaces
                // it, and every existing profile will fail its integrity check and be removed the
                // next time it is verified.
                if (bytes.Length == EncryptionKeyBytes + MacKeyBytes)
                {
                    return _key = bytes;
                }
            }

            var key = RandomNumberGenerator.GetBytes(EncryptionKeyBytes + MacKeyBytes);
            await _platformContext.SetSecureValueAsync(KeyStorageName, Convert.ToBase64String(key));
            return _key = key;
        }
        finally
        {
            _keyLock.Release();
        }
    }
}
