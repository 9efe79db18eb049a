namespace WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Shared.Models.Common;

public abstract class BaseSdkClient
{
    /// <summary>
    /// Wraps one service call in a Result. Authentication, forbidden and non-API exceptions
    /// propagate to the caller; every other ApiException becomes a failure result.
    /// </summary>
    protected async Task<Result<T>> ExecuteApiCall<T>(Func<Task<T>> action)
    {
        try
        {
            var data = await action();
            return Result<T>.Success(data);
        }

        catch (ApiAuthenticationException)
        {
            // Re-throw to allow global handler to manage
            throw;
        }
        catch (ApiForbiddenException)
        {
            // Re-throw to allow UI to display proper access denied message
            throw;
        }

        catch (ApiValidationException ex)
        {
            // Validation errors are returned as a failure result
            return Result<T>.ValidationFailure(ex.ValidationErrors, ex.ErrorCodes);
        }

        catch (ApiNotFoundException ex)
        {
            // Resource not found
            return Result<T>.Failure(ex.Message, "NOT_FOUND");

        }
        catch (ApiConflictException ex)
        {
            // Conflict errors 
            return Result<T>.Failure(ex.Message, ex.ErrorCode ?? "CONFLICT");

        }
        catch (ApiException ex)
        {
            // A blank or whitespace error code is dropped rather than passed on, so callers see a
            // failure without a code.
            return string.IsNullOrWhiteSpace(ex.ErrorCode)
           ? Result<T>.Failure(ex.Message)
           : Result<T>.Failure(ex.Message, ex.ErrorCode);
        }
        catch (Exception)
        {
            // Order matters: the specific ApiException subtypes must be caught above the general
            // ApiException clause or they would be swallowed as plain failures.
            throw;
        }
    }

}
