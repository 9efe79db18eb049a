/*
 * Defines the API failure exceptions: a base type carrying the HTTP status, an optional error code
 * and optional metadata, and subclasses that fix the status for the 400, 401, 403 and 404 cases.
 * Subclasses pass their values up to the base constructor, so a catch on ApiException can read
 * StatusCode and ErrorCode for any of them. Types with the same names but different members also
 * exist in WelbeRa.Sdk.Extensions, so the imported namespace decides which ones a catch block
 * matches.
 */
using System.Collections.Generic;
using System.Net;

namespace WelbeRa.Sdk.Exceptions;

/// <summary>
/// Base exception for API errors
/// </summary>
public class ApiException : Exception
{
    public HttpStatusCode StatusCode { get; }
    public string? ErrorCode { get; }
    /// <summary>
    /// Null unless the caller supplies it; among the subclasses here only the resource-based
    /// not-found constructor fills it.
    /// </summary>
    public IDictionary<string, object>? MetaData { get; }

    public ApiException(
        HttpStatusCode statusCode,
        string message,
        string? errorCode = null,
        IDictionary<string, object>? metaData = null,
        Exception? innerException = null)
        : base(message, innerException)
    {
        StatusCode = statusCode;
        ErrorCode = errorCode;
        MetaData = metaData;
    }
}

/// <summary>
/// Exception for validation errors (HTTP 400)
/// </summary>
public class ApiValidationException : ApiException
{
    /// <summary>
    /// Stored as given with no null check; the base ErrorCode stays null and the message is always
    /// "Validation failed".
    /// </summary>
    public IDictionary<string, string[]> ValidationErrors { get; }
    public IReadOnlyList<string> ErrorCodes { get; }

    public ApiValidationException(
        IDictionary<string, string[]> validationErrors,
        IReadOnlyList<string>? errorCodes = null)
        : base(System.Net.HttpStatusCode.BadRequest, "Validation failed")
    {
        ValidationErrors = validationErrors;
        // Falls back to an empty array, so ErrorCodes is never null even when no codes are passed.
        ErrorCodes = errorCodes ?? Array.Empty<string>();
    }
}

/// <summary>
/// Exception for bad request errors (HTTP 400)
/// </summary>
public class ApiBadRequestException : ApiException
{
    public ApiBadRequestException(string message, string? errorCode = null, IDictionary<string, object>? metaData = null)
        : base(HttpStatusCode.BadRequest, message, errorCode, metaData)
    {
    }
}

/// <summary>
/// Exception for authentication errors (HTTP 401)
/// </summary>
public class ApiAuthenticationException : ApiException
{
    public ApiAuthenticationException(string message)
        : base(HttpStatusCode.Unauthorized, message, "UNAUTHORIZED")
    {
    }
}

/// <summary>
/// Exception for forbidden errors (HTTP 403)
/// </summary>
public class ApiForbiddenException : ApiException
{
    public ApiForbiddenException(string message)
        : base(HttpStatusCode.Forbidden, message, "FORBIDDEN")
    {
    }
}

/// <summary>
/// Exception for not found errors (HTTP 404)
/// </summary>
public class ApiNotFoundException : ApiException
{
    /// <summary>
    /// For resourceType "Invoice" and identifier "42" the message becomes "Invoice with identifier
    /// '42' was not found", and MetaData holds those two values under the keys ResourceType and
    /// Identifier.
    /// </summary>
    public ApiNotFoundException(string resourceType, string identifier)
        : base(
            HttpStatusCode.NotFound,
            $"{resourceType} with identifier '{identifier}' was not found",
            "NOT_FOUND",
            new Dictionary<string, object>
            {
                ["ResourceType"] = resourceType,
                ["Identifier"] = identifier
            })
    {
    }

    /// <summary>
    /// Uses the caller's message as is and leaves MetaData null.
    /// </summary>
    public ApiNotFoundException(string message)
        : base(HttpStatusCode.NotFound, message, "NOT_FOUND")
    {
    }
}
