using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Handles authentication state changes.
/// This centralizes the logic for reacting to authentication failures and triggering logout.
/// </summary>
public class AuthenticationStateHandler : IAuthenticationStateHandler
{
    private readonly ILogger<AuthenticationStateHandler> _logger;
    private readonly SemaphoreSlim _logoutSemaphore = new(1, 1);
    private volatile bool _isLogoutInProgress;

    /// <summary>
    /// Event fired when authentication fails and we need to force logout.
    /// </summary>
    public event Func<Task>? OnForceLogout;

    /// <summary>
    /// Whether logout is currently in progress.
    /// </summary>
    public bool IsLogoutInProgress => _isLogoutInProgress;

    public AuthenticationStateHandler(ILogger<AuthenticationStateHandler> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Called when authentication has failed.
    /// This triggers the logout flow.
    /// </summary>
    public async Task NotifyAuthenticationFailedAsync()
    {
        // Prevent multiple concurrent logout attempts
        if (_isLogoutInProgress)
        {
            _logger.LogDebug("Logout already in progress, skipping duplicate request");
            return;
        }

        // Zero timeout makes this a non-blocking try; a concurrent caller that passed the flag
        // check still returns here instead of queuing a second logout.
        if (!await _logoutSemaphore.WaitAsync(0))
        {
            _logger.LogDebug("Could not acquire logout semaphore, another logout is in progress");
            return;
        }

        try
        {
            _isLogoutInProgress = true;
            _logger.LogInformation("Authentication failed - triggering force logout");
            
            if (OnForceLogout != null)
            {
                // Invoking a multicast Func<Task> awaits only the last subscriber's task;
                // exceptions from it are logged below, not rethrown.
                await OnForceLogout();
            }
            else
            {
                _logger.LogWarning("No OnForceLogout subscribers registered");
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error during force logout");
        }
        finally
        {
            // Clearing the flag before releasing keeps a new failure from seeing the semaphore
            // free while the flag still reads in progress.
            _isLogoutInProgress = false;
            _logoutSemaphore.Release();
        }
    }
}
