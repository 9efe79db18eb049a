/*
 * Positional record pairing a token string with an email and an expiration time.
 */
namespace WelbeRa.Shared.Authentication;

public record LoginResponse(string Token, string Email, DateTime Expiration);
