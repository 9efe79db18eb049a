using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Shared.JsonConverters;

namespace WelbeRa.Sdk;

/// <summary>
/// The typed HttpClient behind IApiClient (registered by AddWelbeRaSdk with the base address and
/// timeout of ApiSettings). Bodies are JSON with web defaults; a non-2xx reply throws the
/// ApiException subtype that BaseSdkClient.ExecuteApiCall sorts; a server that cannot be reached
/// gives an ApiException coded NetworkError or TimeoutError.
/// </summary>
public class ApiClient : IApiClient
{
    /// <summary>
    /// The codes ServerUnreachable.Is looks for in a failed Result.
    /// </summary>
    private const string NetworkErrorCode = "NetworkError";
    private const string TimeoutErrorCode = "TimeoutError";

    /// <summary>
    /// camelCase, case-insensitive names; enums are written as names and read as names or numbers.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter(), new ClaimConverter() }
    };

    private readonly HttpClient _httpClient;

    /// <inheritdoc />
    public event Action? OnAuthenticationFailed;

    public ApiClient(HttpClient httpClient)
    {
        _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
    }

    /// <summary>
    /// Sets the bearer token on this client's default headers; an empty token removes it.
    /// </summary>
    public void SetAuthToken(string token)
    {
        _httpClient.DefaultRequestHeaders.Authorization =
            string.IsNullOrEmpty(token) ? null : new AuthenticationHeaderValue("Bearer", token);
    }

    /// <summary>
    /// The query object's public properties are appended to the endpoint (after '&amp;' when it
    /// already has a query string); null values are left out.
    /// </summary>
    public Task<TResponse?> GetAsync<TResponse>(string endpoint, object? queryParams = null, CancellationToken cancellationToken = default)
        => SendAsync<TResponse>(HttpMethod.Get, AppendQuery(endpoint, queryParams), null, cancellationToken);

    public Task<TResponse?> PostAsync<TRequest, TResponse>(string endpoint, TRequest data, CancellationToken cancellationToken = default)
        => SendAsync<TResponse>(HttpMethod.Post, endpoint, ToJson(data), cancellationToken);

    /// <summary>
    /// The bytes travel as the only part of a multipart/form-data body.
    /// </summary>
    public Task<TResponse?> PostFileAsync<TResponse>(string endpoint, string fieldName, string fileName, string contentType, byte[] content, CancellationToken cancellationToken = default)
    {
        var file = new ByteArrayContent(content);
        file.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
        var form = new MultipartFormDataContent { { file, fieldName, fileName } };
        return SendAsync<TResponse>(HttpMethod.Post, endpoint, form, cancellationToken);
    }

    public Task<TResponse?> PutAsync<TRequest, TResponse>(string endpoint, TRequest data, CancellationToken cancellationToken = default)
        => SendAsync<TResponse>(HttpMethod.Put, endpoint, ToJson(data), cancellationToken);

    public Task<TResponse?> DeleteAsync<TResponse>(string endpoint, CancellationToken cancellationToken = default)
        => SendAsync<TResponse>(HttpMethod.Delete, endpoint, null, cancellationToken);

    /// <summary>
    /// No status check and no translation of transport errors: the caller reads the reply itself.
    /// </summary>
    public Task<HttpResponseMessage> CheckHealthAsync(string endpoint, CancellationToken cancellationToken = default)
        => _httpClient.GetAsync(endpoint, cancellationToken);

    /// <summary>
    /// Sends one request and reads a 2xx body into TResponse (an empty body gives default).
    /// A transport failure or timeout becomes an ApiException coded NetworkError/TimeoutError,
    /// except that a caller asking for a Result envelope gets a failed Result with that code,
    /// as ExecuteApiCall would have made. A cancellation by the caller propagates as it is.
    /// </summary>
    private async Task<TResponse?> SendAsync<TResponse>(HttpMethod method, string endpoint, HttpContent? content, CancellationToken cancellationToken)
    {
        ApiException unreachable;
        try
        {
            using var request = new HttpRequestMessage(method, endpoint) { Content = content };
            using var response = await _httpClient.SendAsync(request, cancellationToken);
            var body = await response.Content.ReadAsStringAsync(cancellationToken);

            if (!response.IsSuccessStatusCode)
                throw ToException(response, body);

            return string.IsNullOrWhiteSpace(body) ? default : JsonSerializer.Deserialize<TResponse>(body, Json);
        }
        catch (HttpRequestException ex)
        {
            unreachable = new ApiException(HttpStatusCode.ServiceUnavailable,
                "The server could not be reached.", NetworkErrorCode, innerException: ex);
        }
        catch (TaskCanceledException ex) when (!cancellationToken.IsCancellationRequested)
        {
            // HttpClient.Timeout ends the request with a TaskCanceledException the caller did not ask for.
            unreachable = new ApiException(HttpStatusCode.RequestTimeout,
                "The server did not answer in time.", TimeoutErrorCode, innerException: ex);
        }

        var type = typeof(TResponse);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Result<>))
        {
            // Result<T>.Failure(string error, string errorCode)
            var failure = type.GetMethod(nameof(Result<object>.Failure), [typeof(string), typeof(string)])!;
            return (TResponse?)failure.Invoke(null, [unreachable.Message, unreachable.ErrorCode]);
        }
        throw unreachable;
    }

    /// <summary>
    /// Maps a non-2xx reply to the exception ExecuteApiCall expects. Message, code and field
    /// errors are read from an ApiErrorResponse or a Result envelope, whichever the body is.
    /// </summary>
    private ApiException ToException(HttpResponseMessage response, string body)
    {
        var error = ReadError(body);
        var message = error?.Message ?? error?.Errors?.FirstOrDefault()
            ?? $"Request failed with status {(int)response.StatusCode} ({response.ReasonPhrase}).";
        var code = error?.Code ?? error?.ErrorCode;

        switch (response.StatusCode)
        {
            case HttpStatusCode.BadRequest when error?.ValidationErrors is { Count: > 0 } fields:
                return new ApiValidationException(fields, error.ErrorCodes ?? error.ActionableErrorCodes);
            case HttpStatusCode.BadRequest:
                return new ApiBadRequestException(message, code);
            case HttpStatusCode.Unauthorized:
                OnAuthenticationFailed?.Invoke();
                return new ApiAuthenticationException(message);
            case HttpStatusCode.Forbidden:
                return new ApiForbiddenException(message);
            case HttpStatusCode.NotFound:
                return new ApiNotFoundException(message);
            case HttpStatusCode.Conflict:
                return new ApiConflictException(message, code);
            case HttpStatusCode.TooManyRequests:
                var retry = response.Headers.RetryAfter;
                return new ApiTooManyRequestsException(retry?.Date?.UtcDateTime
                    ?? DateTime.UtcNow + (retry?.Delta ?? TimeSpan.Zero));
            default:
                return new ApiException(response.StatusCode, message, code);
        }
    }

    /// <summary>
    /// Null when the body is empty or not a JSON object of either error shape.
    /// </summary>
    private static ErrorBody? ReadError(string body)
    {
        try
        {
            return string.IsNullOrWhiteSpace(body) ? null : JsonSerializer.Deserialize<ErrorBody>(body, Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// The runtime type is serialized, so anonymous objects and derived requests keep all fields.
    /// </summary>
    private static HttpContent ToJson<T>(T data)
        => JsonContent.Create(data, data?.GetType() ?? typeof(T), options: Json);

    private static string AppendQuery(string endpoint, object? queryParams)
    {
        if (queryParams is null)
            return endpoint;

        var pairs = new List<string>();
        foreach (var property in queryParams.GetType().GetProperties())
        {
            if (property.GetIndexParameters().Length > 0)
                continue;
            var value = property.GetValue(queryParams);
            // A collection repeats its key once per item (ids=a&ids=b).
            var values = value is IEnumerable items and not string ? items.Cast<object?>() : [value];
            foreach (var text in values.Select(FormatQueryValue).OfType<string>())
                pairs.Add($"{Uri.EscapeDataString(property.Name)}={Uri.EscapeDataString(text)}");
        }

        if (pairs.Count == 0)
            return endpoint;
        return endpoint + (endpoint.Contains('?') ? "&" : "?") + string.Join("&", pairs);
    }

    /// <summary>
    /// ISO dates, lower-case bools, enum names, invariant numbers; null and values of other types
    /// give null and are left out.
    /// </summary>
    private static string? FormatQueryValue(object? value) => value switch
    {
        string s => s,
        bool b => b ? "true" : "false",
        DateTime d => d.ToString("O", CultureInfo.InvariantCulture),
        DateTimeOffset d => d.ToString("O", CultureInfo.InvariantCulture),
        DateOnly d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => null
    };

    /// <summary>
    /// The fields of ApiErrorResponse (code, message, errorCodes) and of a Result envelope
    /// (errorCode, errors, actionableErrorCodes) in one shape; both carry validationErrors.
    /// </summary>
    private sealed record ErrorBody(
        string? Code,
        string? Message,
        string? ErrorCode,
        List<string>? Errors,
        Dictionary<string, string[]>? ValidationErrors,
        List<string>? ErrorCodes,
        List<string>? ActionableErrorCodes);
}
