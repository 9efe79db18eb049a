/*
 * Two exceptions for HTTP 429 share the code "RATE_LIMIT_EXCEEDED" and a retry time; the first
 * also stores that time under "RetryAfter" in the base metadata, while the second lets the caller
 * set the message.
 */
using System.Net;
namespace WelbeRa.Sdk.Exceptions;

public class ApiTooManyRequestsException : ApiException
{
    public DateTime? RetryAfter { get; }

    public ApiTooManyRequestsException(DateTime retryAfter) 
        : base(HttpStatusCode.TooManyRequests, "Too many requests", "RATE_LIMIT_EXCEEDED",
              metaData: new Dictionary<string, object> { { "RetryAfter", retryAfter } })
    {
        RetryAfter = retryAfter;
    }
}
public class ApiRateLimitException : ApiException
{
    public DateTime RetryAfter { get; }

    public ApiRateLimitException(DateTime retryAfter, string message = "Too many requests")
        : base(HttpStatusCode.TooManyRequests, message, "RATE_LIMIT_EXCEEDED")
    {
        RetryAfter = retryAfter;
    }
}
