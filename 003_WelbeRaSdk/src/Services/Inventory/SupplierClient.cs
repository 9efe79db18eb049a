/*
 * Wraps the supplier endpoints of the inventory API and returns each outcome as a Result. Create,
 * read, update and delete operations are inherited from EntityClient, which is given the same base
 * route. This class adds a filtered, paged list, an id check before updates and an activation
 * toggle. Each of these passes a deferred IApiClient call to the inherited ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Contracts.Enums.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Suppliers;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Implementation of supplier client
/// </summary>
public class SupplierClient : EntityClient<SupplierDto, CreateSupplierRequest, UpdateSupplierRequest>, ISupplierClient
{
    /// <summary>
    /// Held here for the added methods; the base class receives the same instance through its
    /// constructor.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/suppliers";

    /// <summary>
    /// Initializes a new instance of the SupplierClient class
    /// </summary>
    public SupplierClient(IApiClient apiClient)
        : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets a paginated list of suppliers with optional filtering
    /// </summary>
    public Task<Result<PaginatedList<SupplierDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        string? tenantId = null,
        SupplierType? supplierType = null,
        CancellationToken cancellationToken = default)
    {
        // With the defaults the request asks for page 1 of 20, sorted by name ascending; tenantId
        // and supplierType stay as null members when they are not given.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            tenantId,
            supplierType
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<SupplierDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>
    /// Updates a supplier (override with validation)
    /// </summary>
    public override async Task<Result<SupplierDto>> UpdateAsync(
        Guid id,
        UpdateSupplierRequest request,
        CancellationToken cancellationToken = default)
    {
        // A mismatch between the route id and request.Id fails locally without any HTTP call; only
        // matching ids reach the inherited update.
        if (id != request.Id)
        {
            return Result<SupplierDto>.Failure("Supplier ID in URL does not match request body");
        }

        return await base.UpdateAsync(id, request, cancellationToken);
    }

    /// <summary>
    /// Activates or deactivates a supplier
    /// </summary>
    public Task<Result<bool>> ActivateAsync(Guid id, bool activate, CancellationToken cancellationToken = default)
    {
        // The bool itself is the request body, posted to /{id}/activate for both activating and
        // deactivating, and the reply is read as a bool.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<bool, bool>(
                $"{BaseUrl}/{id}/activate",
                activate,
                cancellationToken));
    }
}
