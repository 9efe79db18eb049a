/*
 * Login returns a Result carrying authentication data; logout and token refresh report success
 * only as a bool.
 */
using WelbeRa.Shared.Authentication;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Sdk.Interfaces;

public interface IAuthService
{
    Task<Result<AuthenticationResult>> LoginAsync(LoginRequest request);

    Task<bool> LogoutAsync();

    Task<bool> RefreshTokenAsync();
}
