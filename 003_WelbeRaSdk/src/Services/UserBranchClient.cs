/*
 * Manages which branches a user belongs to through the users routes of the Web API. It lists all
 * or only active branches, reads and sets the default branch, assigns and removes branches, and
 * checks access. Every method builds a route from the user id, plus the branch id where one
 * applies, and passes the call to ExecuteApiCall from BaseSdkClient to get a Result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.UserBranches;

namespace WelbeRa.Sdk.Services;

/// <summary>
/// Client for user-branch operations
/// </summary>
public class UserBranchClient : BaseSdkClient, IUserBranchClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/users";

    /// <summary>
    /// Initializes a new instance of the <see cref="UserBranchClient"/> class.
    /// </summary>
    /// <param name="apiClient">The API client.</param>
    public UserBranchClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc />
    public Task<Result<List<BranchSelectionDto>>> GetUserBranchesAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<BranchSelectionDto>>($"{BaseUrl}/{userId}/branches", cancellationToken: cancellationToken));
    }

    /// <inheritdoc />
    public Task<Result<List<BranchSelectionDto>>> GetActiveUserBranchesAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        // Uses the same route as GetUserBranchesAsync; the only difference is the activeOnly=true
        // query value.
        var queryParams = new { activeOnly = true };
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<List<BranchSelectionDto>>($"{BaseUrl}/{userId}/branches", queryParams, cancellationToken));
    }

    /// <inheritdoc />
    public Task<Result<BranchSelectionDto?>> GetDefaultBranchAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        // The DTO type is nullable here, so a null reply is an expected value, unlike in the
        // assign call.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<BranchSelectionDto?>($"{BaseUrl}/{userId}/branches/default", cancellationToken: cancellationToken));
    }

    /// <inheritdoc />
    public async Task<Result<UserBranchAssignmentDto>> AssignUserToBranchAsync(Guid userId, AssignUserToBranchRequest request, CancellationToken cancellationToken = default)
    {
        // A null reply is turned into an InvalidOperationException inside the delegate, so
        // ExecuteApiCall sees a failing call instead of a Result holding null.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<AssignUserToBranchRequest, UserBranchAssignmentDto>($"{BaseUrl}/{userId}/branches", request, cancellationToken)
            ?? throw new InvalidOperationException("API returned null response"));
    }

    /// <inheritdoc />
    public Task<Result<bool>> RemoveUserFromBranchAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.DeleteAsync<bool>($"{BaseUrl}/{userId}/branches/{branchId}", cancellationToken));
    }

    /// <inheritdoc />
    public async Task<Result<bool>> SetDefaultBranchAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default)
    {
        // Setting the default sends a null body, and the branch id travels only in the route.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, bool>($"{BaseUrl}/{userId}/branches/{branchId}/set-default", null, cancellationToken));
    }

    /// <inheritdoc />
    public Task<Result<bool>> ValidateUserBranchAccessAsync(Guid userId, Guid branchId, CancellationToken cancellationToken = default)
    {
        // The server checks access, and its reply for this user and branch pair is read as a bool.
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<bool>($"{BaseUrl}/{userId}/branches/{branchId}/validate", cancellationToken: cancellationToken));
    }
}
