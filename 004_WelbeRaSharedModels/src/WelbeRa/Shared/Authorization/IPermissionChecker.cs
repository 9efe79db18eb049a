/*
 * Contract for asynchronously answering whether a user id holds a named permission string.
 */
namespace WelbeRa.Shared.Authorization;

public interface IPermissionChecker
{
    Task<bool> HasPermissionAsync(Guid userId, string permission);
}
