/*
 * Init-only record holding an optional refresh token string that may be null.
 */
namespace WelbeRa.Shared.Authentication;

public record RefreshTokenRequest
{
    public string? RefreshToken { get; init; }
}
