using WelbeRa.Sdk.Interfaces;
using WelbeRa.App.Shared.Services;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Net.Http.Headers;

namespace WelbeRa.App.Shared.Http;

/// <summary>
/// A delegating handler that automatically adds authorization headers
/// and handles token refresh for all HTTP requests.
/// </summary>
public class AuthenticatedHttpMessageHandler : DelegatingHandler
{
    /// <summary>
    /// Endpoints that should not trigger authentication checks.
    /// </summary>
    private static readonly HashSet<string> ExcludedEndpoints = new(StringComparer.OrdinalIgnoreCase)
    {
        "api/auth/login",
        "api/auth/refresh",
        "api/auth/register",
        "api/health"
    };

    /// <summary>
    /// A delegating handler may serve many requests at once. The only shared mutable state here is
    /// the refresh semaphore.
    /// </summary>
    private readonly IPlatformContext _platformContext;
    private readonly IAuthenticationStateHandler _authStateHandler;
    private readonly ILogger<AuthenticatedHttpMessageHandler> _logger;
    private readonly string _baseUrl;
    private readonly SemaphoreSlim _refreshSemaphore = new(1, 1);

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthenticatedHttpMessageHandler"/> class.
    /// </summary>
    /// <param name="platformContext">The platform context for token management.</param>
    /// <param name="authStateHandler">The authentication state handler.</param>
    /// <param name="logger">The logger instance.</param>
    /// <param name="baseUrl">The API base URL.</param>
    public AuthenticatedHttpMessageHandler(
        IPlatformContext platformContext,
        IAuthenticationStateHandler authStateHandler,
        ILogger<AuthenticatedHttpMessageHandler> logger,
        string baseUrl)
    {
        _platformContext = platformContext ?? throw new ArgumentNullException(nameof(platformContext));
        _authStateHandler = authStateHandler ?? throw new ArgumentNullException(nameof(authStateHandler));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // The trailing slash is trimmed so the refresh path can be appended without producing a
        // double slash.
        _baseUrl = baseUrl?.TrimEnd('/') ?? throw new ArgumentNullException(nameof(baseUrl));
    }

    /// <inheritdoc />
    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // Add authorization header if we have a token
        await EnsureAuthorizationHeaderAsync(request, cancellationToken);

        // Send the request
        var response = await base.SendAsync(request, cancellationToken);

        // Check if this is an excluded endpoint
        if (IsExcludedEndpoint(request.RequestUri))
        {
            return response;
        }

        // Handle 401 Unauthorized
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            _logger.LogDebug("Received 401 response for {Uri}, attempting token refresh", request.RequestUri);

            // Try to refresh the token once
            if (await TryRefreshTokenAsync(cancellationToken))
            {
                _logger.LogDebug("Token refreshed, retrying request to {Uri}", request.RequestUri);

                // Clone the request and retry
                var retryRequest = await CloneRequestAsync(request);
                // The Authorization header is set again so the retry carries the token produced by
                // the refresh.
                await EnsureAuthorizationHeaderAsync(retryRequest, cancellationToken);

                // Dispose the original response
                response.Dispose();

                response = await base.SendAsync(retryRequest, cancellationToken);

                // If still unauthorized after refresh, fire the event
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    _logger.LogWarning("Still unauthorized after token refresh, triggering logout");
                    await TriggerLogoutAsync();
                    response.Dispose();
                    // Callers see a cancellation rather than a 401, so a UI that handles
                    // cancellation quietly does not show an error while the login redirect
                    // happens.
                    throw new OperationCanceledException("Session expired - redirecting to login");
                }
            }
            else
            {
                _logger.LogWarning("Token refresh failed, triggering logout");
                await TriggerLogoutAsync();
                response.Dispose();
                throw new OperationCanceledException("Session expired - redirecting to login");
            }
        }

        return response;
    }

    /// <summary>
    /// Failure to read the token is logged and swallowed. The request is then sent unauthenticated,
    /// and the 401 path decides what happens next.
    /// </summary>
    private async Task EnsureAuthorizationHeaderAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        try
        {
            var token = await _platformContext.GetAccessTokenAsync();
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to get access token for request");
        }
    }

    private bool IsExcludedEndpoint(Uri? requestUri)
    {
        if (requestUri == null)
        {
            return false;
        }

        // StartsWith does a prefix match, so sub-paths such as api/health/ready are excluded too.
        var path = requestUri.AbsolutePath.TrimStart('/');
        return ExcludedEndpoints.Any(e => path.StartsWith(e, StringComparison.OrdinalIgnoreCase));
    }

    private async Task<bool> TryRefreshTokenAsync(CancellationToken cancellationToken)
    {
        // Use semaphore to prevent multiple concurrent refresh attempts
        if (!await _refreshSemaphore.WaitAsync(TimeSpan.FromSeconds(10), cancellationToken))
        {
            _logger.LogWarning("Could not acquire refresh semaphore within timeout");
            throw new HttpRequestException("Timed out waiting to renew the session.");
        }

        try
        {
            _logger.LogInformation("Attempting token refresh");

            // Create a simple HttpClient for refresh (no auth handler to avoid recursion)
            using var refreshClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            // Let transport-level failures (offline, unreachable server) and
            // timeouts propagate. Only a refresh the server actually refused
            // (returns false below) is allowed to drop the user to login —
            // a network hiccup must never cost them their session.
            return await _platformContext.RefreshTokenAsync(_baseUrl, refreshClient);
        }
        catch (HttpRequestException ex)
        {
            _logger.LogWarning(ex, "Token refresh could not reach the server; keeping the session");
            throw;
        }
        catch (TaskCanceledException ex) when (!cancellationToken.IsCancellationRequested)
        {
            _logger.LogWarning(ex, "Token refresh timed out; keeping the session");
            throw new HttpRequestException("Timed out renewing the session.", ex);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _logger.LogError(ex, "Token refresh failed with exception");
            return false;
        }
        finally
        {
            // Released in finally so the semaphore is never left held, whatever the outcome of the
            // refresh.
            _refreshSemaphore.Release();
        }
    }

    private async Task TriggerLogoutAsync()
    {
        try
        {
            _logger.LogInformation("Clearing tokens due to authentication failure");
            // Tokens are cleared before listeners are notified, so a handler reacting to the
            // failure already sees a signed-out state.
            await _platformContext.ClearTokensAsync();
            await _authStateHandler.NotifyAuthenticationFailedAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error triggering logout");
        }
    }

    private static async Task<HttpRequestMessage> CloneRequestAsync(HttpRequestMessage request)
    {
        var clone = new HttpRequestMessage(request.Method, request.RequestUri)
        {
            Version = request.Version
        };

        // Copy headers (except Authorization - it will be set fresh)
        foreach (var header in request.Headers)
        {
            // Authorization is skipped here because the stale token would otherwise be copied
            // before the fresh one is set.
            if (!header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase))
            {
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        // Copy content if present
        if (request.Content != null)
        {
            // The whole body is read into memory so it can be sent a second time. Reading can fail
            // if the content was a stream already consumed by the first send.
            var contentBytes = await request.Content.ReadAsByteArrayAsync();
            clone.Content = new ByteArrayContent(contentBytes);

            foreach (var header in request.Content.Headers)
            {
                clone.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        return clone;
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The semaphore is disposed only on an explicit dispose. Its creator owns this
            // handler's lifetime.
            _refreshSemaphore.Dispose();
        }

        base.Dispose(disposing);
    }
}
