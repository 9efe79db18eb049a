namespace WelbeRa.Sdk.Interfaces;

/// <summary>
/// Platform-specific context for secure storage and platform operations.
/// </summary>
public interface IPlatformContext
{
    /// <summary>
    /// Gets the current access token from platform-specific secure storage
    /// </summary>
    Task<string?> GetAccessTokenAsync();

    /// <summary>
    /// Gets the current refresh token from platform-specific secure storage
    /// </summary>
    Task<string?> GetRefreshTokenAsync();

    /// <summary>
    /// Gets the token expiry time from platform-specific secure storage
    /// </summary>
    Task<DateTime> GetTokenExpiryTimeAsync();

    /// <summary>
    /// Stores authentication tokens in platform-specific secure storage
    /// </summary>
    Task StoreTokensAsync(Services.Authentication.TokenInfo tokenInfo);

    /// <summary>
    /// Clears authentication tokens from platform-specific secure storage
    /// </summary>
    Task ClearTokensAsync();

    /// <summary>
    /// Refreshes the access token using the refresh token
    /// </summary>
    /// <param name="baseUrl">Base URL of the API</param>
    /// <param name="httpClient">HttpClient for making requests</param>
    /// <returns>True if refresh succeeded, false otherwise</returns>
    Task<bool> RefreshTokenAsync(string baseUrl, HttpClient httpClient);

    /// <summary>
    /// Stores user permissions in platform-specific secure storage
    /// </summary>
    Task StorePermissionsAsync(IEnumerable<string> permissions);

    /// <summary>
    /// Gets stored user permissions from platform-specific secure storage
    /// </summary>
    Task<List<string>> GetPermissionsAsync();

    /// <summary>
    /// Checks if the stored token is still valid (not expired)
    /// </summary>
    Task<bool> IsTokenValidAsync();

    /// <summary>
    /// Retrieves a secure value from platform-specific storage
    /// </summary>
    Task<string?> GetSecureValueAsync(string key);

    /// <summary>
    /// Stores a secure value in platform-specific storage
    /// </summary>
    Task SetSecureValueAsync(string key, string value);

    /// <summary>
    /// Removes a secure value from platform-specific storage
    /// </summary>
    void RemoveSecureValue(string key);

    /// <summary>
    /// Gets platform name for debugging/logging purposes
    /// </summary>
    string GetPlatformName();
}
