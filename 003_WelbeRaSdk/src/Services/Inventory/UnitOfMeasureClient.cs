/*
 * Adds unit-of-measure endpoints on top of the generic EntityClient base, which receives the same
 * client and route root. Each method here builds a route under api/inventory/UnitOfMeasures, sends
 * it through the injected IApiClient, and wraps the call in ExecuteApiCall to produce a Result.
 * The lookups return a single unit. GetPagedListAsync hands its filter to GetAsync as a query
 * object. The two PUT methods report true once the call finishes.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client for UnitOfMeasure API endpoints
/// </summary>
public class UnitOfMeasureClient : EntityClient<UnitOfMeasureDto, CreateUnitOfMeasureRequest, UpdateUnitOfMeasureRequest>, IUnitOfMeasureClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/UnitOfMeasures";

    public UnitOfMeasureClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        // This class keeps its own reference to the client for the routes defined below, alongside
        // the one given to the base.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets a UnitOfMeasure by code
    /// </summary>
    public Task<Result<UnitOfMeasureDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
        {
            // The code is escaped before it is put into the path, so a code containing '/' or '?'
            // stays within its own route segment.
            return _apiClient.GetAsync<UnitOfMeasureDto>($"api/inventory/UnitOfMeasures/code/{Uri.EscapeDataString(code)}", null, cancellationToken);
        });
    }
    /// <summary>
    /// Reads the fixed /base route, which takes no id and no query values.
    /// </summary>
    public Task<Result<UnitOfMeasureDto>> GetBaseUnitAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
        {
            return _apiClient.GetAsync<UnitOfMeasureDto>($"api/inventory/UnitOfMeasures/base", null, cancellationToken);
        });
    }

    /// <summary>
    /// Gets a paginated list of UnitOfMeasures with optional filtering
    /// </summary>
    public Task<Result<WelbeRa.Shared.Models.Common.PaginatedList<UnitOfMeasureDto>>> GetPagedListAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string sortBy = "name",
        bool sortDescending = false,
        string tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // The arguments are bundled into an anonymous object and handed to GetAsync as its query
        // argument, together with the base route. The defaults ask for page 1 with 10 items,
        // sorted by name ascending. A null searchTerm or tenantId is still a member of the object.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<WelbeRa.Shared.Models.Common.PaginatedList<UnitOfMeasureDto>>(
            BaseUrl,
            queryParams,
            cancellationToken));
    }

    /// <summary>
    /// Updates a UnitOfMeasure
    /// </summary>
    public async Task<Result<bool>> UpdateAsync(Guid id, UpdateUnitOfMeasureRequest request, CancellationToken cancellationToken = default)
    {
        // The PUT reply is read as object and discarded. The lambda returns true only after the
        // call completes, so the Result carries a flag on success rather than the updated unit.
        return await ExecuteApiCall(async () =>
        {
            await _apiClient.PutAsync<UpdateUnitOfMeasureRequest, object>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);

            return true;
        });
    }
    public Task<Result<bool>> SetAsBaseAsync(Guid id,CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The action needs only the id in the route, so null is passed as the body, and true
            // is returned once the PUT completes.
            await _apiClient.PutAsync<object, object>(
                $"{BaseUrl}/{id}/set-as-base",
                null,
                cancellationToken);

            return true;
        });
    }
}
