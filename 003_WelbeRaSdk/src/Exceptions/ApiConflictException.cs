using System.Net;

namespace WelbeRa.Sdk.Exceptions;

/// <summary>
/// Exception for conflict errors (HTTP 409). The error code names the state that blocked the call
/// (e.g. POS_SHIFT_ALREADY_ACTIVE); when it is null, callers fall back to CONFLICT.
/// </summary>
public class ApiConflictException : ApiException
{
    public ApiConflictException(string message, string? errorCode = null)
        : base(HttpStatusCode.Conflict, message, errorCode)
    {
    }
}
