/*
 * Keeps the signed-in session's access token, refresh token, expiry and permission list in MAUI
 * SecureStorage, always under keys passed through StorageScope.Key so each environment reads and
 * writes its own entries. IsTokenValidAsync combines the stored access token with the stored
 * expiry, and RefreshTokenAsync reads the refresh token, posts it to the auth endpoint, parses the
 * reply into AuthenticationResultData, writes the result back through StoreTokensAsync and updates
 * the caller's HttpClient header. Storage and parsing failures are caught and turned into empty
 * strings, empty lists, DateTime.MinValue or false. RefreshTokenAsync is the exception: it lets
 * HTTP and cancellation failures reach its caller.
 */
using WelbeRa.Sdk.Interfaces;

using Microsoft.Maui.Storage;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WelbeRa.App.Services;

public class MauiPlatformContext : IPlatformContext
{
    private const string AccessTokenKey = "access_token";
    private const string RefreshTokenKey = "refresh_token";
    private const string TokenExpiryKey = "token_expiry";
    /// <summary>
    /// Permissions live beside the tokens and are also removed by ClearTokensAsync.
    /// </summary>
    private const string PermissionsKey = "user_permissions";

    public async Task<string> GetAccessTokenAsync()
    {
        try
        {
            // A missing key and a storage exception both give an empty string, so callers cannot
            // tell them apart.
            var token = await SecureStorage.GetAsync(StorageScope.Key(AccessTokenKey));
            return token ?? string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public async Task<string> GetRefreshTokenAsync()
    {
        try
        {
            var token = await SecureStorage.GetAsync(StorageScope.Key(RefreshTokenKey));
            return token ?? string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    public async Task<DateTime> GetTokenExpiryTimeAsync()
    {
        try
        {
            var expiryString = await SecureStorage.GetAsync(StorageScope.Key(TokenExpiryKey));
            // RoundtripKind restores the Kind written by the "O" format in StoreTokensAsync, so a
            // trailing Z parses as Utc; a value parsed as Local is converted to UTC.
            if (!string.IsNullOrEmpty(expiryString) && DateTime.TryParse(expiryString, null, System.Globalization.DateTimeStyles.RoundtripKind, out var expiryTime))
            {
                // Ensure the DateTime is UTC for consistent comparison
                return expiryTime.Kind == DateTimeKind.Utc ? expiryTime : expiryTime.ToUniversalTime();
            }
        }
        catch
        {
            // Handle any parsing or storage errors
        }
        // MinValue is the sentinel for "no usable expiry", which IsTokenValidAsync reads as no
        // expiry limit.
        return DateTime.MinValue;
    }

    /// <summary>
    /// Only non-empty values overwrite, so a refresh reply without a refresh token keeps the
    /// earlier one stored.
    /// </summary>
    public async Task StoreTokensAsync(WelbeRa.Sdk.Services.Authentication.TokenInfo tokenInfo)
    {
        try
        {
            if (!string.IsNullOrEmpty(tokenInfo.AccessToken))
            {
                await SecureStorage.SetAsync(StorageScope.Key(AccessTokenKey), tokenInfo.AccessToken);
            }
            
            if (!string.IsNullOrEmpty(tokenInfo.RefreshToken))
            {
                await SecureStorage.SetAsync(StorageScope.Key(RefreshTokenKey), tokenInfo.RefreshToken);
            }
            
            // A reply without an expiry deserializes to default(DateTime), which equals MinValue,
            // so the earlier expiry is kept.
            if (tokenInfo.ExpiresAt != DateTime.MinValue)
            {
                await SecureStorage.SetAsync(StorageScope.Key(TokenExpiryKey), tokenInfo.ExpiresAt.ToString("O"));
            }
        }
        catch (Exception)
        {
        }
    }

    public async Task ClearTokensAsync()
    {
        try
        {
            // Remove is synchronous; the awaited completed task only gives the async method
            // something to await.
            SecureStorage.Remove(StorageScope.Key(AccessTokenKey));
            SecureStorage.Remove(StorageScope.Key(RefreshTokenKey));
            SecureStorage.Remove(StorageScope.Key(TokenExpiryKey));
            SecureStorage.Remove(StorageScope.Key(PermissionsKey));
            await Task.CompletedTask;
        }
        catch
        {
            // Handle any storage errors
        }
    }

    public async Task StorePermissionsAsync(IEnumerable<string> permissions)
    {
        try
        {
            // A null sequence throws in ToList inside the try, and nothing is stored.
            var permissionsJson = System.Text.Json.JsonSerializer.Serialize(permissions.ToList());
            await SecureStorage.SetAsync(StorageScope.Key(PermissionsKey), permissionsJson);
        }
        catch
        {
            // Handle any storage serialization errors
        }
    }

    public async Task<List<string>> GetPermissionsAsync()
    {
        try
        {
            var permissionsJson = await SecureStorage.GetAsync(StorageScope.Key(PermissionsKey));
            if (!string.IsNullOrEmpty(permissionsJson))
            {
                // A stored JSON null deserializes to null, hence the empty-list fallback.
                return System.Text.Json.JsonSerializer.Deserialize<List<string>>(permissionsJson) ?? new List<string>();
            }
        }
        catch
        {
            // Handle any storage serialization errors
        }
        return new List<string>();
    }

    public async Task<bool> IsTokenValidAsync()
    {
        try
        {
            var token = await GetAccessTokenAsync();
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            // The expiry must be more than one minute ahead. With expiry 12:00:30 UTC and now
            // 11:59:45, the check compares against 12:00:45 and reports the token as invalid.
            var expiryTime = await GetTokenExpiryTimeAsync();
            if (expiryTime == DateTime.MinValue)
            {
                // No expiry time stored, assume valid if token exists
                return true;
            }

            // Use DateTime.UtcNow for consistent comparison
            var isValid = expiryTime > DateTime.UtcNow.AddMinutes(1);
            return isValid;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns false when there is no refresh token, on a non-success non-5xx reply, or on a reply
    /// without a token. A 5xx or 429 reply throws.
    /// </summary>
    public async Task<bool> RefreshTokenAsync(string baseUrl, HttpClient httpClient)
    {
        try
        {
            var refreshToken = await GetRefreshTokenAsync();
            if (string.IsNullOrEmpty(refreshToken))
            {
                return false;
            }

            var refreshRequest = new { RefreshToken = refreshToken };
            var refreshResponse = await httpClient.PostAsJsonAsync($"{baseUrl}/api/auth/refresh", refreshRequest);

            // For example, 503 or 429 throws here, while 401 falls through to the false return
            // below.
            if ((int)refreshResponse.StatusCode >= 500 || refreshResponse.StatusCode == System.Net.HttpStatusCode.TooManyRequests)
            {
                // Server error / overloaded — transient, NOT proof the refresh token
                // is bad. Throw so the caller can preserve the session instead
                // of forcing a logout.
                throw new HttpRequestException(
                    $"Token refresh temporarily unavailable: {(int)refreshResponse.StatusCode}",
                    null,
                    refreshResponse.StatusCode);
            }

            if (!refreshResponse.IsSuccessStatusCode)
            {
                // Definitive auth rejection: the refresh token itself is bad.
                return false;
            }

            var refreshResult = await refreshResponse.Content.ReadAsStringAsync();
            // Case-insensitive matching lets both "token" and "Token" bind.
            var authResult = System.Text.Json.JsonSerializer.Deserialize<AuthenticationResultData>(
                refreshResult,
                new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true });

            // On this path the stored tokens and the client header are left unchanged.
            if (authResult == null || string.IsNullOrEmpty(authResult.Token))
            {
                return false;
            }

            var tokenInfo = new WelbeRa.Sdk.Services.Authentication.TokenInfo
            {
                AccessToken = authResult.Token,
                RefreshToken = authResult.RefreshToken ?? string.Empty,
                ExpiresAt = authResult.ExpiresAt
            };

            // New tokens are stored before the header is switched, so the stored token and the
            // header stay in step.
            await StoreTokensAsync(tokenInfo);
            httpClient.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", tokenInfo.AccessToken);

            return true;
        }
        catch (Exception ex) when (ex is not HttpRequestException && ex is not TaskCanceledException)
        {
            // JSON and other non-HTTP errors end here. HttpRequestException, including the one
            // thrown above, and TaskCanceledException skip this catch and propagate.
            return false;
        }
    }

    /// <summary>
    /// Caller keys get the same environment prefix as the token keys.
    /// </summary>
    public async Task<string?> GetSecureValueAsync(string key)
    {
        try
        {
            return await SecureStorage.GetAsync(StorageScope.Key(key));
        }
        catch
        {
            return null;
        }
    }

    public async Task SetSecureValueAsync(string key, string value)
    {
        try
        {
            await SecureStorage.SetAsync(StorageScope.Key(key), value);
        }
        catch
        {
            // Handle any storage errors
        }
    }

    public void RemoveSecureValue(string key)
    {
        try
        {
            SecureStorage.Remove(StorageScope.Key(key));
        }
        catch
        {
            // Handle any storage errors
        }
    }

    public string GetPlatformName()
    {
        return DeviceInfo.Platform.ToString();
    }

    /// <summary>
    /// Shape of the refresh reply. ExpiresAt is non-nullable, so an absent field leaves it at
    /// MinValue.
    /// </summary>
    private class AuthenticationResultData
    {
        public string? Token { get; set; }
        public string? RefreshToken { get; set; }
        public DateTime ExpiresAt { get; set; }
    }
}
