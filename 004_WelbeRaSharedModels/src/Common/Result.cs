using System.Text.Json.Serialization;

namespace WelbeRa.Shared.Models.Common;

/// <summary>
/// Generic wrapper for service layer responses supporting success, failure, and errors.
/// ProblemDetails is BFF/API specific and basically just maps this object and adds some metadata.
/// </summary>
public class Result<T>
{
    public bool IsSuccess { get; set; }
    public T? Data { get; set; }
    public List<string> Errors { get; set; }
    public List<string>? Warnings { get; set; }
    public string? ErrorCode { get; set; }
    public IDictionary<string, string[]>? ValidationErrors { get; set; }
    public string? TraceId { get; set; }
    /// <summary>
    /// Codes the client may act on, kept apart from ErrorCode so one failure can carry several.
    /// </summary>
    public IReadOnlyList<string>? ActionableErrorCodes { get; set; }

    /// <summary>
    /// Parameterless constructor primarily needed for framework/deserialization support
    /// </summary>
    [JsonConstructor]
    public Result()
    {
        Errors = [];
    }

    /// <summary>
    /// Private constructor ensures only Success() or Failure() methods can create instances.
    /// Errors default to empty list to guarantee non-nullable contract.
    /// </summary>
    private Result(bool isSuccess, T? value, List<string>? errors = null, IDictionary<string, string[]>? validationErrors = null, string? errorCode = null, IReadOnlyList<string>? actionableErrorCodes = null)
    {
        IsSuccess = isSuccess;
        Data = value;
        // Errors is never null after construction, so callers can read Count without a null check.
        Errors = errors ?? [];
        ValidationErrors = validationErrors;
        ErrorCode = errorCode;
        ActionableErrorCodes = actionableErrorCodes;
    }

    #region Factory Methods

    /// <summary>
    /// Creates a successful response containing the operation's result data
    /// </summary>
    public static Result<T> Success(T value)
        => new(true, value);

    /// <summary>
    /// Creates a successful response with both data and non-breaking warnings
    /// </summary>
    public static Result<T> SuccessWithWarnings(T value, List<string> warnings)
        => new(true, value) { Warnings = warnings };

    /// <summary>
    /// Creates a failure response with a single error message and specific error code
    /// </summary>
    public static Result<T> Failure(string error, string errorCode)
        => new(false, default, [error], errorCode: errorCode);

    /// <summary>
    /// Creates a failure response with a single error message (no error code)
    /// </summary>
    public static Result<T> Failure(string error)
        => new(false, default, [error]);

    /// <summary>
    /// Creates a failure response with multiple error messages. 
    /// This supports when you need to convey multiple issues/errors (ie: failed to sava 2 of 3 products during bulk import).
    /// </summary>
    public static Result<T> Failure(List<string> errors)
        => new(false, default, errors);

    /// <summary>
    /// Creates a failure response with multiple errors and specific error code
    /// </summary>
    public static Result<T> Failure(List<string> errors, string errorCode)
        => new(false, default, errors, errorCode: errorCode);

    /// <summary>
    /// Creates a 404 Not Found response with default "NOT_FOUND" code
    /// </summary>
    public static Result<T> NotFound(string message)
        => new(false, default, [message], null, errorCode: "NOT_FOUND");

    /// <summary>
    /// Creates a 401 Unauthorized response with default "UNAUTHORIZED" code
    /// </summary>
    public static Result<T> Unauthorized(string message)
        => new(false, default, [message], null, errorCode: "UNAUTHORIZED");

    /// <summary>
    /// Creates a 409 Conflict response with default "CONFLICT" code
    /// </summary>
    public static Result<T> Conflict(string message)
        => new(false, default, [message], null, errorCode: "CONFLICT");

    /// <summary>
    /// Creates a 409 Conflict response for duplicate key errors with default "DUPLICATE_KEY" code
    /// </summary>
    public static Result<T> DuplicateKey(string message)
        => new(false, default, [message], null, errorCode: "DUPLICATE_KEY");

    /// <summary>
    /// Creates a 403 Forbidden response with default "FORBIDDEN" code
    /// </summary>
    public static Result<T> Forbidden(string message)
        => new(false, default, [message], null, errorCode: "FORBIDDEN");

    /// <summary>
    /// Creates a 500 Internal Server Error response with default "INTERNAL_ERROR" code
    /// </summary>
    public static Result<T> ServerError(string message)
        => new(false, default, [message], null, errorCode: "INTERNAL_ERROR");

    /// <summary>
    /// Creates a 400 Bad Request response with validation field errors and default "VALIDATION_ERROR" code
    /// </summary>
    public static Result<T> ValidationFailure(IDictionary<string, string[]> validationErrors)
        => new(false, default, validationErrors.SelectMany(x => x.Value).ToList(), validationErrors, errorCode: "VALIDATION_ERROR");

    /// <summary>
    /// Creates a 400 Bad Request response with validation field errors, default "VALIDATION_ERROR" code, and actionable error codes
    /// </summary>
    public static Result<T> ValidationFailure(IDictionary<string, string[]> validationErrors, IReadOnlyList<string> actionableErrorCodes)
        => new(false, default, validationErrors.SelectMany(x => x.Value).ToList(), validationErrors, errorCode: "VALIDATION_ERROR", actionableErrorCodes: actionableErrorCodes);

    #endregion

    /// <summary>
    /// Transforms the result data using the provided mapping function, preserving state (ie: success vs error).
    /// Similar to mapping Optional
    /// </summary>
    public Result<TNew> Map<TNew>(Func<T, TNew> mapper) where TNew : class
    {
        // A failure without field errors is rebuilt from Errors, carrying over ErrorCode, Warnings,
        // TraceId and actionable codes; a NOT_FOUND result keeps its code.
        if(!IsSuccess)
        {
            if(ValidationErrors == null)
            {
                return new Result<TNew> { IsSuccess = false, Errors = this.Errors, ErrorCode = this.ErrorCode, Warnings = this.Warnings, TraceId = this.TraceId, ActionableErrorCodes = this.ActionableErrorCodes };
            }
            else
            {
                // Validation failures keep their field errors and actionable codes, and the flat
                // Errors list is rebuilt from the dictionary.
                return Result<TNew>.ValidationFailure(this.ValidationErrors, this.ActionableErrorCodes);
            }
        }
        // A success with null Data stays a success with null Data and the mapper is not called.
        return Result<TNew>.Success(Data is null ? null! : mapper(Data));
    }

    /// <summary>
    /// Same rules as Map, with the mapper awaited only on a success with non-null Data.
    /// </summary>
    public async Task<Result<TNew>> MapAsync<TNew>(Func<T, Task<TNew>> mapper) where TNew : class
    {
        if(!IsSuccess)
        {
            if(ValidationErrors == null)
            {
                return new Result<TNew> { IsSuccess = false, Errors = this.Errors, ErrorCode = this.ErrorCode, Warnings = this.Warnings, TraceId = this.TraceId, ActionableErrorCodes = this.ActionableErrorCodes };
            }
            else
            {
                return Result<TNew>.ValidationFailure(this.ValidationErrors, this.ActionableErrorCodes);
            }
        }
        return Result<TNew>.Success(Data is null ? null! : await mapper(Data));
    }

    /// <summary>
    /// Checks if the result contains a specific actionable error code.
    /// This is useful for BFF/client code to determine what UI-specific actions should be taken.
    /// </summary>
    /// <param name="errorCode">The error code to check for (ie: "EMAIL_ALREADY_EXISTS")</param>
    /// <returns>True if the result contains the specified actionable error code and it's in the list of actionable codes</returns>
    public bool HasActionableError(string errorCode)
        => ActionableErrorCodes?.Contains(errorCode) == true;
}
