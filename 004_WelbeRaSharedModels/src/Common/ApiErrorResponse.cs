using System.Text.Json.Serialization;

namespace WelbeRa.Shared.Models.Common;

/// <summary>
/// Standardized error response format for API endpoints.
/// </summary>
public class ApiErrorResponse
{
    /// <summary>
    /// The error code for programmatic handling (e.g., "VALIDATION_ERROR", "NOT_FOUND")
    /// </summary>
    [JsonPropertyName("code")]
    public string Code { get; set; } = "Error";

    /// <summary>
    /// Human-readable error message describing what went wrong
    /// </summary>
    [JsonPropertyName("message")]
    public string Message { get; set; } = "An error occurred.";

    /// <summary>
    /// HTTP status code
    /// </summary>
    [JsonPropertyName("statusCode")]
    public int StatusCode { get; set; } = 400;

    /// <summary>
    /// Field-level validation errors (for validation failures)
    /// </summary>
    [JsonPropertyName("validationErrors")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IDictionary<string, string[]>? ValidationErrors { get; set; }

    /// <summary>
    /// Additional error details for debugging (only in development)
    /// </summary>
    [JsonPropertyName("details")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IDictionary<string, object>? Details { get; set; }

    /// <summary>
    /// Stable error codes from <c>WelbeRa.Shared.Core.Constants.ErrorCodes</c> (e.g. POS_SHIFT_ALREADY_OPEN, INV_PO_NOT_APPROVED).
    /// <para>
    /// Emitted by the <c>DomainExceptionHandler</c> middleware when a handler throws an
    /// <c>AppException</c> via <c>ThrowDomain(errorCode)</c>. Clients should switch on these codes rather than parsing English messages, which localize.
    /// <para>
    /// Absent (null) for legacy exceptions thrown via <c>new AppException(msg, code)</c> — falls back to generic per-status-code handling.
    /// </para>
    /// </para>
    /// </summary>
    [JsonPropertyName("errorCodes")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IReadOnlyList<string>? ErrorCodes { get; set; }

    /// <summary>
    /// Correlation ID for tracing across services
    /// </summary>
    [JsonPropertyName("traceId")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? TraceId { get; set; }

    /// <summary>
    /// Timestamp when the error occurred
    /// </summary>
    [JsonPropertyName("timestamp")]
    public DateTime Timestamp { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// Creates a validation error response
    /// </summary>
    public static ApiErrorResponse Validation(
        string message,
        IDictionary<string, string[]> errors,
        IReadOnlyList<string>? errorCodes = null,
        string? traceId = null) => new()
        {
            Code = "VALIDATION_ERROR",
            Message = message,
            StatusCode = 400,
            ValidationErrors = errors,
            ErrorCodes = errorCodes is { Count: > 0 } ? errorCodes : null,
            TraceId = traceId
        };

    /// <summary>
    /// Creates a not found error response
    /// </summary>
    public static ApiErrorResponse NotFound(string message, string? traceId = null) => new()
    {
        Code = "NOT_FOUND",
        Message = message,
        StatusCode = 404,
        TraceId = traceId
    };

    /// <summary>
    /// Creates an unauthorized error response
    /// </summary>
    public static ApiErrorResponse Unauthorized(
        string message = "You are not authorized to perform this action.",
        string? traceId = null) => new()
        {
            Code = "UNAUTHORIZED",
            Message = message,
            StatusCode = 401,
            TraceId = traceId
        };

    /// <summary>
    /// Creates a forbidden error response
    /// </summary>
    public static ApiErrorResponse Forbidden(
        string message = "You do not have permission to access this resource.",
        string? traceId = null) => new()
        {
            Code = "FORBIDDEN",
            Message = message,
            StatusCode = 403,
            TraceId = traceId
        };

    /// <summary>
    /// Creates a conflict error response
    /// </summary>
    public static ApiErrorResponse Conflict(
        string code,
        string message,
        IDictionary<string, object>? details = null,
        string? traceId = null) => new()
        {
            Code = code,
            Message = message,
            StatusCode = 409,
            Details = details,
            TraceId = traceId
        };

    /// <summary>
    /// Creates a bad request error response
    /// </summary>
    public static ApiErrorResponse BadRequest(string message, string? traceId = null) => new()
    {
        Code = "BAD_REQUEST",
        Message = message,
        StatusCode = 400,
        TraceId = traceId
    };

    /// <summary>
    /// Creates a domain error response — 400 with a specific domain code.
    /// Pair with <c>?? ThrowDomain(ErrorCodes.X.CODE)</c>.
    /// See <c>AppExceptionExtensions</c> in <c>WelbeRa.Shared.Core.Extensions</c>.
    /// </summary>
    public static ApiErrorResponse Domain(string code, string message, string? traceId = null) => new()
    {
        Code = code,
        Message = message,
        StatusCode = 400,
        TraceId = traceId
    };

    /// <summary>
    /// Creates an internal server error response
    /// </summary>
    public static ApiErrorResponse InternalError(
        string message = "An unexpected error occurred. Please try again later.",
        string? traceId = null) => new()
        {
            Code = "INTERNAL_ERROR",
            Message = message,
            StatusCode = 500,
            TraceId = traceId
        };
}
