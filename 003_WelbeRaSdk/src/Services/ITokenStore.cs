/*
 * A contract for saving, reading and clearing tokens, reading their expiry and refreshing, with
 * refresh reporting its outcome as a bool.
 */
using WelbeRa.Sdk.Services.Authentication;

namespace WelbeRa.Sdk.Services;

public interface ITokenStore
{
    Task StoreTokensAsync(TokenInfo tokenInfo);
    Task<string?> GetAccessTokenAsync();
    Task<string?> GetRefreshTokenAsync();
    Task ClearTokensAsync();
    Task<DateTime> GetTokenExpiryTimeAsync();
    Task<bool> RefreshTokenAsync();
}
