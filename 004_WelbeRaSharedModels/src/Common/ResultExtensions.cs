/*
 * Chains Result operations: Then and ThenAsync run the next step only on success, and otherwise
 * return the failure unchanged.
 */
namespace WelbeRa.Shared.Models.Common;

public static class ResultExtensions
{
    public static async Task<Result<T>> ThenAsync<T>(this Task<Result<T>> resultTask, Func<T, Task<Result<T>>> nextOperation)
    {
        var result = await resultTask;
        // On success, Data is passed with the null-forgiving operator, so a success holding null
        // reaches nextOperation as null.
        return result.IsSuccess ? await nextOperation(result.Data!) : result;
    }

    public static Result<T> Then<T>(this Result<T> result, Func<T, Result<T>> nextOperation)
    {
        return result.IsSuccess ? nextOperation(result.Data!) : result;
    }

    public static async Task<Result<TOutput>> MapAsync<TInput, TOutput>(
        this Task<Result<TInput>> resultTask, Func<TInput, Task<TOutput>> mapper)
        where TOutput : class
    {
        var result = await resultTask;
        // As with Result.MapAsync, a failure keeps its ErrorCode and field errors.
        if(!result.IsSuccess) return await result.MapAsync(mapper);
        // A null Data on success skips mapper and yields a success with null data.
        return Result<TOutput>.Success(result.Data is null ? null! : await mapper(result.Data));
    }
}
