using WelbeRa.Sdk.Interfaces.Inventory;
using System.Net;

namespace WelbeRa.Sdk.Extensions;

/// <summary>
/// API validation exception
/// </summary>
public class ApiValidationException : Exception
{
    /// <summary>
    /// Maps each field name to its messages, and the dictionary passed in is kept as it is.
    /// </summary>
    public IDictionary<string, string[]> Errors { get; }

    /// <summary>
    /// The message is fixed, so the details come only from Errors.
    /// </summary>
    public ApiValidationException(IDictionary<string, string[]> errors) : base("Validation failed.")
    {
        Errors = errors;
    }
}

/// <summary>
/// API not found exception
/// </summary>
public class ApiNotFoundException : Exception
{
    public ApiNotFoundException(string message) : base(message)
    {
    }
}

/// <summary>
/// API authentication exception
/// </summary>
public class ApiAuthenticationException : Exception
{
    public ApiAuthenticationException(string message) : base(message)
    {
    }
}

/// <summary>
/// API forbidden exception
/// </summary>
public class ApiForbiddenException : Exception
{
    public ApiForbiddenException(string message) : base(message)
    {
    }
}

/// <summary>
/// API conflict exception
/// </summary>
public class ApiConflictException : Exception
{
    public ApiConflictException(string message) : base(message)
    {
    }
}

/// <summary>
/// API exception
/// </summary>
public class ApiException : Exception
{
    public string? ErrorCode { get; }
    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// The error code is optional and stays null when it is not given.
    /// </summary>
    public ApiException(HttpStatusCode statusCode, string message, string? errorCode = null)
        : base(message)
    {
        StatusCode = statusCode;
        ErrorCode = errorCode;
    }
}
