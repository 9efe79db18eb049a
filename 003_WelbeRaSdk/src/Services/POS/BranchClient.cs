/*
 * Serves the branch endpoints through IApiClient. The standard entity operations come from
 * EntityClient, which is set up here with the branches route. The methods added here cover lookup
 * by code, the default branch, a filtered page listing and choosing the default. Each added method
 * asks IApiClient for the raw payload and passes that call to ExecuteApiCall, which returns a
 * Result of the same type.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.Branches;

namespace WelbeRa.Sdk.Services.POS;

public class BranchClient : EntityClient<BranchDto, CreateBranchRequest, UpdateBranchRequest>,
    IBranchClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/common/branches";

    public BranchClient(IApiClient apiClient)
        : base(apiClient, BaseUrl)
    {
        // The base constructor has already run at this point, so it receives apiClient before this
        // null check does.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    // Branch-specific methods
    public Task<Result<BranchDto>> GetByCodeAsync(
        string code,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<BranchDto>($"{BaseUrl}/by-code/{code}", null, cancellationToken));
    }

    public Task<Result<BranchDto>> GetDefaultAsync(
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.GetAsync<BranchDto>($"{BaseUrl}/default", null, cancellationToken));
    }

    public Task<Result<PaginatedList<BranchDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // With the defaults this asks for page 1 of 20 branches, sorted by name ascending.
        // isActive and tenantId stay null unless the caller gives them.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            tenantId
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<BranchDto>>(BaseUrl, queryParams, cancellationToken));
    }

    public override async Task<Result<BranchDto>> UpdateAsync(
        Guid id,
        UpdateBranchRequest request,
        CancellationToken cancellationToken = default)
    {
        // A mismatch fails before any request is made: with id X and request.Id Y, a failed Result
        // comes back and base.UpdateAsync never runs. A null request throws here when Id is read.
        if (id != request.Id)
        {
            return Result<BranchDto>.Failure("Branch ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }

    public Task<Result<bool>> SetDefaultAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // No body is sent, so the id in the path is all that names the branch.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/set-default", null, cancellationToken));
    }
}
