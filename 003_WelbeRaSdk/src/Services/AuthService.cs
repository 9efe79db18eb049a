using Microsoft.Extensions.Logging;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Authentication;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Sdk.Services;

/// <summary>
/// Client for authentication operations.
/// </summary>
public class AuthService : IAuthService
{
    private readonly IApiClient _apiClient;
    private readonly ITokenStore _tokenStore;
    private readonly ILogger<AuthService> _logger;
    private const string BasePath = "api/auth";

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthService"/> class.
    /// </summary>
    /// <param name="apiClient">The API client.</param>
    /// <param name="tokenStore">The token store.</param>
    /// <param name="logger">The logger.</param>
    public AuthService(
        IApiClient apiClient,
        ITokenStore tokenStore,
        ILogger<AuthService> logger)
    {
        _apiClient = apiClient;
        _tokenStore = tokenStore;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Result<AuthenticationResult>> LoginAsync(LoginRequest request)
    {
        try
        {
            // A null result is treated as a failed login and not as an exception, so callers check
            // the Result rather than catching.
            var result = await _apiClient.PostAsync<LoginRequest, AuthenticationResult>($"{BasePath}/login", request);
            
            if (result != null)
            {
                // The tokens are stored for logout and refresh, then the bearer token is set for
                // subsequent requests.
                await _tokenStore.StoreTokensAsync(new WelbeRa.Sdk.Services.Authentication.TokenInfo
                {
                    AccessToken = result.Token,
                    RefreshToken = result.RefreshToken,
                    ExpiresAt = result.ExpiresAt
                });
                _apiClient.SetAuthToken(result.Token);
                
                return Result<AuthenticationResult>.Success(result);
            }
            
            return Result<AuthenticationResult>.Failure("Login failed");
        }
        catch(ApiException ex)
        {
            // Only ApiException is caught; any other exception escapes to the caller, unlike the
            // failure Result returned here.
            _logger.LogError(ex, "Login failed for user {Email}", request.Email);
            return Result<AuthenticationResult>.Failure("Login Failed");
        }

    }

    /// <inheritdoc />
    public async Task<bool> LogoutAsync()
    {
        try
        {
            // If no token exists, just return success (user already logged out)
            var token = await _tokenStore.GetAccessTokenAsync();
            // A missing access token is taken to mean the session has already ended, so no server
            // call is made and true is returned.
            if (string.IsNullOrEmpty(token))
            {
                return true;
            }

            // The server call comes before clearing the store; if it throws, the stored tokens are
            // kept and the exception is rethrown.
            await _apiClient.PostAsync<object, string>($"{BasePath}/logout", new { });
            await _tokenStore.ClearTokensAsync();
            return true;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Logout failed");
            throw;
        }
    }

    /// <inheritdoc />
    public async Task<bool> RefreshTokenAsync()
    {
        try
        {
            var refreshToken = await _tokenStore.GetRefreshTokenAsync();
            // Without a stored refresh token no request is sent, and false tells the caller a
            // fresh sign-in is needed.
            if (string.IsNullOrEmpty(refreshToken))
            {
                return false;
            }

            var request = new RefreshTokenRequest { RefreshToken = refreshToken };
            var result = await _apiClient.PostAsync<RefreshTokenRequest, RefreshTokenResponse>($"{BasePath}/refresh", request);
            
            // A null response or Succeeded set to false leaves the stored tokens and the client
            // header unchanged.
            if (result?.Succeeded == true)
            {
                // The new pair is stored before the header is switched, so a later refresh uses
                // the rotated refresh token.
                await _tokenStore.StoreTokensAsync(new WelbeRa.Sdk.Services.Authentication.TokenInfo
                {
                    AccessToken = result.NewAccessToken,
                    RefreshToken = result.NewRefreshToken,
                    ExpiresAt = result.ExpiresAt
                });
                _apiClient.SetAuthToken(result.NewAccessToken);
                return true;
            }
            
            return false;
        }
        catch (Exception ex)
        {
            // Errors are logged and rethrown, so callers must tell a returned false from an
            // exception.
            _logger.LogError(ex, "Token refresh failed");
            throw;
        }
    }
}

/// <summary>
/// Request model for refreshing a token.
/// </summary>
public class RefreshTokenRequest
{
    /// <summary>
    /// Gets or sets the refresh token.
    /// </summary>
    public string RefreshToken { get; set; } = null!;
}

/// <summary>
/// Response model for a refreshed token.
/// </summary>
public class RefreshTokenResponse
{
    /// <summary>
    /// Gets or sets whether the refresh succeeded.
    /// </summary>
    public bool Succeeded { get; set; }

    /// <summary>
    /// Gets or sets the new access token.
    /// </summary>
    public string NewAccessToken { get; set; } = null!;

    /// <summary>
    /// Gets or sets the new refresh token.
    /// </summary>
    public string NewRefreshToken { get; set; } = null!;

    /// <summary>
    /// Gets or sets the expiration date of the new token.
    /// </summary>
    public DateTime ExpiresAt { get; set; }
}
