namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Handles authentication state changes and forced logout events.
/// </summary>
public interface IAuthenticationStateHandler
{
    /// <summary>
    /// Event fired when a forced logout occurs.
    /// </summary>
    event Func<Task>? OnForceLogout;

    /// <summary>
    /// Indicates whether a logout has been triggered but not yet acknowledged.
    /// </summary>
    bool IsLogoutInProgress { get; }

    /// <summary>
    /// Notifies the handler that authentication has failed (e.g., token expired).
    /// </summary>
    Task NotifyAuthenticationFailedAsync();
}
