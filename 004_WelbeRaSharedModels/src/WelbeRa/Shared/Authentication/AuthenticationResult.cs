/*
 * Carries an issued token and its expiry, plus an optional refresh token and list of claims.
 */
namespace WelbeRa.Shared.Authentication;

public record AuthenticationResult
{
    public string Token { get; init; }
    public string? RefreshToken { get; set; }
    public List<ClaimDto>? Claims { get; set; }
    public DateTime ExpiresAt { get; init; }
}
