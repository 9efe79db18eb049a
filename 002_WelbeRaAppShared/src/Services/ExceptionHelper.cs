namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Helper class to classify exceptions and turn them into user-facing messages
/// </summary>
public static class ExceptionHelper
{
    /// <summary>
    /// Checks if the exception is an authentication exception by type name
    /// </summary>
    public static bool IsAuthException(Exception ex)
    {
        // Matching is by type name only, so any exception type with this name counts, whatever its
        // namespace.
        var typeName = ex.GetType().Name;

        // Check for authentication exception types
        if (typeName == "ApiAuthenticationException")
            return true;

        // ApiForbiddenException is NOT an auth exception - it's an authorization failure
        // The user is logged in but doesn't have permission - don't logout
        if (typeName == "ApiForbiddenException")
            return false;

        // Also check the message content as a fallback
        var message = ex.Message?.ToLowerInvariant() ?? "";
        // A message that merely contains "401" anywhere, such as an id, is also classed as an auth
        // failure and would be shown no message.
        return message.Contains("unauthorized") ||
               message.Contains("authentication") ||
               message.Contains("session expired") ||
               message.Contains("401");
    }

    /// <summary>
    /// Gets a user-friendly error message from an exception.
    /// Returns null if the exception should be handled silently (e.g., redirect to login).
    /// </summary>
    public static string? GetErrorMessage(Exception ex)
    {
        // Auth-specific exceptions are handled silently by redirecting to login
        if (IsAuthException(ex))
            return null;

        // For other HTTP errors, return a generic message
        return "Connection error: " + ex.Message;
    }
}
