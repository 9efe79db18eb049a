/*
 * Holds an access token, an optional refresh token and the time the token expires.
 */
using System;

namespace WelbeRa.Sdk.Services.Authentication;

/// <summary>
/// Token information model
/// </summary>
public class TokenInfo
{
    public string AccessToken { get; set; }
    public string? RefreshToken { get; set; }
    public DateTime ExpiresAt { get; set; }
}
