/*
 * Wraps the stock count endpoints: creation, editing, lookup, listing, the per-count actions
 * start, submit, approve, reject, post and cancel, and item maintenance. Each method builds a
 * route under a shared base path, sends the request through the injected IApiClient with an
 * optional cancellation token, and wraps the returned DTO in Result.Success. Not-found errors
 * become a failure with a fixed message, other ApiExceptions a failure with their own message, and
 * any other exception propagates. The client checks no count status locally, so the order of the
 * action calls is not enforced here.
 */
using System.Globalization;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockCounts;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client implementation for stock count operations.
/// </summary>
public class StockCountClient : IStockCountClient
{
    /// <summary>
    /// Transport shared by every method; the constructor rejects null, so no method checks it
    /// again.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative root; ids and action names are appended as path segments, e.g.
    /// "{BaseUrl}/{id}/approve".
    /// </summary>
    private const string BaseUrl = "api/inventory/stock-counts";

    /// <summary>
    /// Initializes a new instance of the <see cref="StockCountClient"/> class.
    /// </summary>
    public StockCountClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> CreateAsync(
        CreateStockCountRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Creation posts to the base path itself, with no id segment, and returns the count
            // the API sends back.
            var response = await _apiClient.PostAsync<CreateStockCountRequest, StockCountDto>(
                BaseUrl,
                request,
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> UpdateAsync(
        Guid id,
        UpdateStockCountRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The id is taken from the parameter and placed in the route; the request body carries
            // only the changes.
            var response = await _apiClient.PutAsync<UpdateStockCountRequest, StockCountDto>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The token is passed as a named argument, so it binds to GetAsync's token parameter
            // wherever that sits among its optional parameters.
            var response = await _apiClient.GetAsync<StockCountDto>(
                $"{BaseUrl}/{id}",
                cancellationToken: cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<PaginatedList<StockCountDto>>> GetListAsync(
        StockCountFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The filter is turned into a query string first; it always holds the paging and
            // sort-direction parameters, so "?" is never followed by nothing.
            var queryString = BuildQueryString(request);
            var response = await _apiClient.GetAsync<PaginatedList<StockCountDto>>(
                $"{BaseUrl}?{queryString}",
                cancellationToken: cancellationToken);

            return Result<PaginatedList<StockCountDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<StockCountDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<IEnumerable<StockCountDto>>> GetByStatusAsync(
        int status,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The status is the raw integer placed in the path, e.g. status 2 gives
            // "api/inventory/stock-counts/by-status/2"; no range check is made here.
            var response = await _apiClient.GetAsync<IEnumerable<StockCountDto>>(
                $"{BaseUrl}/by-status/{status}",
                cancellationToken: cancellationToken);

            return Result<IEnumerable<StockCountDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<IEnumerable<StockCountDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> StartAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Start, submit, post and cancel all post an empty object: the action is named by the
            // last path segment and needs no payload.
            var response = await _apiClient.PostAsync<object, StockCountDto>(
                $"{BaseUrl}/{id}/start",
                new { },
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> SubmitAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.PostAsync<object, StockCountDto>(
                $"{BaseUrl}/{id}/submit",
                new { },
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> ApproveAsync(
        Guid id,
        ApproveStockCountRequest? request = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // A null request is replaced with a default-constructed one, so the approve call
            // always carries a body.
            var response = await _apiClient.PostAsync<ApproveStockCountRequest, StockCountDto>(
                $"{BaseUrl}/{id}/approve",
                request ?? new ApproveStockCountRequest(),
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> RejectAsync(
        Guid id,
        RejectStockCountRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Reject takes a required request object, which is forwarded unchanged.
            var response = await _apiClient.PostAsync<RejectStockCountRequest, StockCountDto>(
                $"{BaseUrl}/{id}/reject",
                request,
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.PostAsync<object, StockCountDto>(
                $"{BaseUrl}/{id}/post",
                new { },
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.PostAsync<object, StockCountDto>(
                $"{BaseUrl}/{id}/cancel",
                new { },
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountItemDto>> AddItemAsync(
        Guid stockCountId,
        AddStockCountItemRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Items are added under the owning count's route, and a 404 here is reported as the
            // count being missing.
            var response = await _apiClient.PostAsync<AddStockCountItemRequest, StockCountItemDto>(
                $"{BaseUrl}/{stockCountId}/items",
                request,
                cancellationToken);

            return Result<StockCountItemDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountItemDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountDto>> RecordCountsAsync(
        Guid stockCountId,
        RecordCountsRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Counts for many items are recorded in one PUT to "/counts" and the whole updated
            // count is returned, whereas RecordCountAsync updates a single item and returns only
            // that item.
            var response = await _apiClient.PutAsync<RecordCountsRequest, StockCountDto>(
                $"{BaseUrl}/{stockCountId}/counts",
                request,
                cancellationToken);

            return Result<StockCountDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockCountDto>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockCountItemDto>> RecordCountAsync(
        Guid stockCountId,
        Guid itemId,
        RecordCountRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.PutAsync<RecordCountRequest, StockCountItemDto>(
                $"{BaseUrl}/{stockCountId}/items/{itemId}/count",
                request,
                cancellationToken);

            return Result<StockCountItemDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            // Single-item routes report a missing item rather than a missing count.
            return Result<StockCountItemDto>.Failure("Stock count item not found");
        }
        catch (ApiException ex)
        {
            return Result<StockCountItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<bool>> RemoveItemAsync(
        Guid stockCountId,
        Guid itemId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The value returned by DeleteAsync is discarded; success is signalled only by the
            // absence of an exception, so a successful call always yields true.
            await _apiClient.DeleteAsync<bool>(
                $"{BaseUrl}/{stockCountId}/items/{itemId}",
                cancellationToken);

            return Result<bool>.Success(true);
        }
        catch (ApiNotFoundException)
        {
            return Result<bool>.Failure("Stock count item not found");
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<IEnumerable<StockCountItemDto>>> GetPendingItemsAsync(
        Guid stockCountId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Pending and variance lists are read-only sub-routes of the count's items; both map a
            // 404 to a missing count.
            var response = await _apiClient.GetAsync<IEnumerable<StockCountItemDto>>(
                $"{BaseUrl}/{stockCountId}/items/pending",
                cancellationToken: cancellationToken);

            return Result<IEnumerable<StockCountItemDto>>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<IEnumerable<StockCountItemDto>>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<IEnumerable<StockCountItemDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<IEnumerable<StockCountItemDto>>> GetVarianceItemsAsync(
        Guid stockCountId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _apiClient.GetAsync<IEnumerable<StockCountItemDto>>(
                $"{BaseUrl}/{stockCountId}/items/variance",
                cancellationToken: cancellationToken);

            return Result<IEnumerable<StockCountItemDto>>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            return Result<IEnumerable<StockCountItemDto>>.Failure("Stock count not found");
        }
        catch (ApiException ex)
        {
            return Result<IEnumerable<StockCountItemDto>>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Builds the list query without a leading "?", which GetListAsync adds. Example: page 1, size
    /// 20, ascending, search "a&amp;b" gives
    /// "pageNumber=1&amp;pageSize=20&amp;sortDescending=false&amp;searchTerm=a%26b".
    /// </summary>
    private static string BuildQueryString(StockCountFilterRequest request)
    {
        var queryParams = new List<string>
        {
            $"pageNumber={request.PageNumber}",
            $"pageSize={request.PageSize}",
            $"sortDescending={request.SortDescending.ToString().ToLower()}"
        };

        // Optional filters are appended only when set; a nullable value interpolates as its
        // underlying value, so no .Value is needed here.
        if (request.WarehouseId.HasValue)
            queryParams.Add($"warehouseId={request.WarehouseId}");
        if (request.Status.HasValue)
            queryParams.Add($"status={request.Status}");
        if (request.CountType.HasValue)
            queryParams.Add($"countType={request.CountType}");
        // Dates are sent as day-only "yyyy-MM-dd" strings in the invariant culture, so any time of
        // day is dropped and the format does not depend on the current culture.
        if (request.FromDate.HasValue)
            queryParams.Add($"fromDate={request.FromDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");
        if (request.ToDate.HasValue)
            queryParams.Add($"toDate={request.ToDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");
        // Only free text is escaped, since it may contain '&', '=' or spaces that would split or
        // break the query; null and empty terms are skipped.
        if (!string.IsNullOrEmpty(request.SearchTerm))
            queryParams.Add($"searchTerm={Uri.EscapeDataString(request.SearchTerm)}");
        // SortBy is added only when non-empty and is not escaped, so it is sent exactly as given.
        if (!string.IsNullOrEmpty(request.SortBy))
            queryParams.Add($"sortBy={request.SortBy}");

        // Joined with '&' only; the result is never empty because three parameters are always
        // present.
        return string.Join("&", queryParams);
    }
}
