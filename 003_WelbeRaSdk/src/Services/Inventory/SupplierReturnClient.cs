/*
 * Wraps the supplier-return HTTP endpoints in methods that return a Result instead of throwing.
 * Every method builds a route under the shared BaseUrl and passes it, with any request body, to
 * the injected IApiClient. The deserialized reply is wrapped in Result.Success. ApiException
 * failures become Result.Failure carrying the exception's message. Methods that address one record
 * or item also map ApiNotFoundException to a fixed not-found message. The lifecycle actions
 * (submit, approve, reject, ship, complete, cancel) are separate POSTs to sub-routes of one
 * record, and this class enforces no order between them and keeps no state beyond the client
 * reference.
 */
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.SupplierReturns;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client for SupplierReturn API endpoints
/// </summary>
public class SupplierReturnClient : ISupplierReturnClient
{
    /// <summary>
    /// Set once in the constructor and never replaced; every method sends its request through this
    /// one client.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative route root. Most methods append /{id} and often an action segment, giving for
    /// example api/inventory/supplier-returns/{id}/submit. A Guid id is formatted with hex digits
    /// and hyphens only, so it needs no escaping in the path.
    /// </summary>
    private const string BaseUrl = "api/inventory/supplier-returns";

    public SupplierReturnClient(IApiClient apiClient)
    {
        // Fails fast at construction with ArgumentNullException, so no method below has to check
        // the client for null.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Creates a new supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> CreateAsync(CreateSupplierReturnRequest request, CancellationToken cancellationToken = default)
    {
        // Only ApiException is caught here, with no separate not-found message. Exceptions of
        // other types propagate to the caller.
        try
        {
            // A POST to the collection root creates the record, and the reply is read as the full
            // SupplierReturnDto.
            var data = await _apiClient.PostAsync<CreateSupplierReturnRequest, SupplierReturnDto>(
                BaseUrl,
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiException ex)
        {
            // The exception's message is passed through unchanged as the failure text.
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Updates a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> UpdateAsync(Guid id, UpdateSupplierReturnRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // The id is placed only in the route; the request body is sent exactly as the caller
            // built it.
            var data = await _apiClient.PutAsync<UpdateSupplierReturnRequest, SupplierReturnDto>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            // A missing record yields this fixed text rather than the exception's message; the
            // same mapping recurs in each single-record method below.
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Gets a supplier return by ID
    /// </summary>
    public async Task<Result<SupplierReturnDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // No query object is passed (null), because the id in the route alone selects the
            // record.
            var data = await _apiClient.GetAsync<SupplierReturnDto>(
                $"{BaseUrl}/{id}",
                null,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Gets a paginated list of supplier returns with optional filtering
    /// </summary>
    public async Task<Result<PaginatedList<SupplierReturnDto>>> GetListAsync(
        SupplierReturnFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // BuildQueryString flattens the filter into a URL-encoded query string. Paging and
            // sort keys are always written, and the other filters are written only when set.
            var queryParams = BuildQueryString(request);
            // The path written out here equals BaseUrl, with the built query appended after '?'.
            var data = await _apiClient.GetAsync<PaginatedList<SupplierReturnDto>>(
                $"api/inventory/supplier-returns?{queryParams}",
                null,
                cancellationToken);

            return Result<PaginatedList<SupplierReturnDto>>.Success(data);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<SupplierReturnDto>>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Gets supplier returns by status
    /// </summary>
    public async Task<Result<IEnumerable<SupplierReturnDto>>> GetByStatusAsync(int status, CancellationToken cancellationToken = default)
    {
        try
        {
            // The status is sent as a plain integer path segment; status 2, for example, gives
            // {BaseUrl}/by-status/2. The reply is an unpaged sequence rather than a PaginatedList.
            var data = await _apiClient.GetAsync<IEnumerable<SupplierReturnDto>>(
                $"{BaseUrl}/by-status/{status}",
                null,
                cancellationToken);

            return Result<IEnumerable<SupplierReturnDto>>.Success(data);
        }
        catch (ApiException ex)
        {
            return Result<IEnumerable<SupplierReturnDto>>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Submits a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> SubmitAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // The action takes nothing beyond the id in the route, so an empty anonymous object
            // typed as object is sent as the POST body.
            var data = await _apiClient.PostAsync<object, SupplierReturnDto>(
                $"{BaseUrl}/{id}/submit",
                new { },
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Approves a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> ApproveAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // Same shape as SubmitAsync, differing only in the approve action segment.
            var data = await _apiClient.PostAsync<object, SupplierReturnDto>(
                $"{BaseUrl}/{id}/approve",
                new { },
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Rejects a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> RejectAsync(
        Guid id,
        RejectSupplierReturnRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Unlike submit and approve, reject sends the caller's request as the body, while the
            // id travels only in the route.
            var data = await _apiClient.PostAsync<RejectSupplierReturnRequest, SupplierReturnDto>(
                $"{BaseUrl}/{id}/reject",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Ships a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> ShipAsync(
        Guid id,
        ShipSupplierReturnRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Copies the route id into the request before sending, so the body and the route name
            // the same record. The caller's request object is modified by this call.
            request.Id = id;
            var data = await _apiClient.PostAsync<ShipSupplierReturnRequest, SupplierReturnDto>(
                $"{BaseUrl}/{id}/ship",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Completes a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> CompleteAsync(
        Guid id,
        CompleteSupplierReturnRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // As in ShipAsync, the request's Id is overwritten with the route id, which changes
            // the caller's object.
            request.Id = id;
            var data = await _apiClient.PostAsync<CompleteSupplierReturnRequest, SupplierReturnDto>(
                $"{BaseUrl}/{id}/complete",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Cancels a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // Cancel posts an empty anonymous body, like submit and approve.
            var data = await _apiClient.PostAsync<object, SupplierReturnDto>(
                $"{BaseUrl}/{id}/cancel",
                new { },
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Adds an item to a supplier return
    /// </summary>
    public async Task<Result<SupplierReturnDto>> AddItemAsync(
        Guid supplierReturnId,
        CreateSupplierReturnItemRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Items are created under the parent's items sub-route. The reply is the whole
            // supplier return, not just the new item.
            var data = await _apiClient.PostAsync<CreateSupplierReturnItemRequest, SupplierReturnDto>(
                $"{BaseUrl}/{supplierReturnId}/items",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Updates a supplier return item
    /// </summary>
    public async Task<Result<SupplierReturnDto>> UpdateItemAsync(
        Guid supplierReturnId,
        Guid itemId,
        UpdateSupplierReturnItemRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Both ids appear in the route, so a not-found response does not say which one was
            // missing; the failure text below covers either case.
            var data = await _apiClient.PutAsync<UpdateSupplierReturnItemRequest, SupplierReturnDto>(
                $"{BaseUrl}/{supplierReturnId}/items/{itemId}",
                request,
                cancellationToken);

            return Result<SupplierReturnDto>.Success(data);
        }
        catch (ApiNotFoundException)
        {
            return Result<SupplierReturnDto>.Failure("Supplier return or item not found");
        }
        catch (ApiException ex)
        {
            return Result<SupplierReturnDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Removes an item from a supplier return
    /// </summary>
    public async Task<Result<bool>> RemoveItemAsync(Guid supplierReturnId, Guid itemId, CancellationToken cancellationToken = default)
    {
        try
        {
            // The delete reply is read as object and discarded, and success is reported as true
            // once the call completes without throwing.
            await _apiClient.DeleteAsync<object>($"{BaseUrl}/{supplierReturnId}/items/{itemId}", cancellationToken);
            return Result<bool>.Success(true);
        }
        catch (ApiNotFoundException)
        {
            return Result<bool>.Failure("Supplier return or item not found");
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Builds the query string for GetListAsync. HttpUtility.ParseQueryString on an empty string
    /// yields an empty collection whose ToString URL-encodes names and values and joins them with
    /// '&amp;'. Example: page 2, size 20, sortBy name, descending and search "a b" give
    /// pageNumber=2&amp;pageSize=20&amp;sortBy=name&amp;sortDescending=True&amp;searchTerm=a+b.
    /// </summary>
    private static string BuildQueryString(SupplierReturnFilterRequest request)
    {
        var parameters = System.Web.HttpUtility.ParseQueryString(string.Empty);

        parameters["pageNumber"] = request.PageNumber.ToString();
        parameters["pageSize"] = request.PageSize.ToString();
        parameters["sortBy"] = request.SortBy;
        // bool.ToString produces capitalized True or False.
        parameters["sortDescending"] = request.SortDescending.ToString();

        // A null or empty search term is left out entirely rather than sent as an empty value.
        if (!string.IsNullOrEmpty(request.SearchTerm))
            parameters["searchTerm"] = request.SearchTerm;

        if (request.Status.HasValue)
            parameters["status"] = request.Status.Value.ToString();

        if (request.SupplierId.HasValue)
            parameters["supplierId"] = request.SupplierId.Value.ToString();

        if (request.WarehouseId.HasValue)
            parameters["warehouseId"] = request.WarehouseId.Value.ToString();

        // The 'o' round-trip format writes ISO 8601 with fractional seconds and any time-zone
        // marker the value carries.
        if (request.FromDate.HasValue)
            parameters["fromDate"] = request.FromDate.Value.ToString("o");

        if (request.ToDate.HasValue)
            parameters["toDate"] = request.ToDate.Value.ToString("o");

        // ToString is declared as returning a nullable string, so this fallback keeps the method's
        // non-null return type.
        return parameters.ToString() ?? string.Empty;
    }
}
