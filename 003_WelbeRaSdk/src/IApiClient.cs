/*
 * Contract for the HTTP transport the SDK clients call; each verb method returns the response body
 * as TResponse, which may be null, and EntityClient treats a null POST or PUT result as an error.
 */
using WelbeRa.Shared.Models.Common;
using System.Net.Http.Json;
using System.Text.Json;

namespace WelbeRa.Sdk;

// ===== API Client Interface =====
public interface IApiClient
{
    /// <summary>
    /// Event raised when authentication fails (token expired, invalid session).
    /// Subscribe to this event to handle session expiration globally.
    /// </summary>
    event Action? OnAuthenticationFailed;

    void SetAuthToken(string token);

    /// <summary>
    /// EntityClient passes null here when it needs no query string.
    /// </summary>
    Task<TResponse?> GetAsync<TResponse>(
        string endpoint,
        object? queryParams = null,
        CancellationToken cancellationToken = default);

    Task<TResponse?> PostAsync<TRequest, TResponse>(
        string endpoint,
        TRequest data,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Sends raw bytes with a file name and content type under the given field name.
    /// </summary>
    Task<TResponse?> PostFileAsync<TResponse>(
        string endpoint,
        string fieldName,
        string fileName,
        string contentType,
        byte[] content,
        CancellationToken cancellationToken = default);

    Task<TResponse?> PutAsync<TRequest, TResponse>(
        string endpoint,
        TRequest data,
        CancellationToken cancellationToken = default);

    Task<TResponse?> DeleteAsync<TResponse>(
        string endpoint,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the raw HttpResponseMessage, so the caller reads the status itself.
    /// </summary>
    public Task<HttpResponseMessage> CheckHealthAsync(string endpoint, CancellationToken cancellationToken = default);
    
}
