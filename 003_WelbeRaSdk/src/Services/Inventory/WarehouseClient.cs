using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Warehouses;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Warehouse Client - Handles all warehouse operations
/// Extends generic EntityClient with warehouse-specific endpoints
/// </summary>
public class WarehouseClient : EntityClient<WarehouseDto, CreateWarehouseRequest, UpdateWarehouseRequest>, IWarehouseClient
{
    /// <summary>
    /// The base class receives the same client; this copy serves only the extra endpoints defined
    /// here.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/warehouses";

    public WarehouseClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    // Additional warehouse-specific methods only (base CRUD is inherited)

    /// <summary>
    /// Gets a warehouse by its unique code
    /// </summary>
    public Task<Result<WarehouseDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
    {
        // The code is placed into the path unescaped, so a code containing a slash or question
        // mark changes the route.
        return ExecuteApiCall(() => 
            _apiClient.GetAsync<WarehouseDto>($"{BaseUrl}/by-code/{code}", cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Gets the default warehouse for the current tenant
    /// </summary>
    public Task<Result<WarehouseDto>> GetDefaultAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => 
            _apiClient.GetAsync<WarehouseDto>($"{BaseUrl}/default", cancellationToken: cancellationToken));
    }

    /// <summary>
    /// Gets all warehouses with pagination, search, filter, and sorting
    /// </summary>
    public Task<Result<PaginatedList<WarehouseDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = "",
        string? sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // Anonymous object whose property names become the query keys; null members such as
        // IsActive or TenantId are passed through as given.
        var queryParams = new
        {
            PageNumber = pageNumber,
            PageSize = pageSize,
            SearchTerm = searchTerm,
            SortBy = sortBy,
            SortDescending = sortDescending,
            IsActive = isActive,
            TenantId = tenantId
        };

        return ExecuteApiCall(() => 
            _apiClient.GetAsync<PaginatedList<WarehouseDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>
    /// Updates an existing warehouse
    /// </summary>
    public override async Task<Result<WarehouseDto>> UpdateAsync(
        Guid id,
        UpdateWarehouseRequest request,
        CancellationToken cancellationToken = default)
    {
        // Rejects a mismatched body before any request is sent, so the caller gets a failed Result
        // rather than a server error.
        if (id != request.Id)
        {
            return Result<WarehouseDto>.Failure("Warehouse ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }

    /// <summary>
    /// Sets a warehouse as the default warehouse
    /// </summary>
    public Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Posts a null body; the endpoint path alone carries the intent.
        return ExecuteApiCall(() => 
            _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/set-default", null, cancellationToken));
    }
}
