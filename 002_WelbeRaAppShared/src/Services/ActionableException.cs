namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Exception that carries an error code for actionable errors.
/// Thrown when API calls fail with actionable error codes (e.g., cash drawer not open).
/// </summary>
public class ActionableException : Exception
{
    /// <summary>
    /// The primary error code (for backwards compatibility).
    /// For single-error scenarios, this is the error code.
    /// </summary>
    public string ErrorCode { get; }

    /// <summary>
    /// All error codes from the ProblemDetails response.
    /// Enables checking for any of multiple possible codes.
    /// </summary>
    public IReadOnlyList<string> ErrorCodes { get; }

    /// <summary>
    /// Creates an actionable exception with a single error code.
    /// </summary>
    /// <param name="message">The error message to display.</param>
    /// <param name="errorCode">The error code indicating the actionable error type.</param>
    public ActionableException(string message, string errorCode) : base(message)
    {
        // ErrorCodes always holds at least this one entry, so HasErrorCode(errorCode) is true for
        // a single-code exception. A null errorCode is stored as is in both places.
        ErrorCode = errorCode;
        ErrorCodes = [errorCode];
    }

    /// <summary>
    /// Creates an actionable exception with multiple error codes.
    /// </summary>
    /// <param name="message">The error message to display.</param>
    /// <param name="errorCodes">List of error codes from the API response.</param>
    public ActionableException(string message, IReadOnlyList<string> errorCodes) : base(message)
    {
        // An empty list leaves ErrorCode as the empty string rather than null, while ErrorCodes
        // stays empty. The list is kept by reference, not copied, so later changes by the caller's
        // list show through.
        ErrorCode = errorCodes.FirstOrDefault() ?? string.Empty;
        ErrorCodes = errorCodes;
    }

    /// <summary>
    /// Checks if any of the error codes match the specified code.
    /// </summary>
    public bool HasErrorCode(string code) => ErrorCodes.Contains(code);
}
