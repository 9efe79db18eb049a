/*
 * Drives the opening-stock entries of the inventory service over HTTP through the injected API
 * client, wrapping each response in a Result. An entry is created, read, listed or updated at the
 * base route or under its id. Its lines are managed under /{entryId}/lines. Posting, cancelling
 * and reversing are POSTs to action segments under the entry id. GetListAsync is the only caller
 * of BuildQueryString, which flattens the filter request into the query string. Each method turns
 * an ApiException into a failed Result carrying its message; other exceptions propagate.
 */
using System.Globalization;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.OpeningStock;

namespace WelbeRa.Sdk.Services.Inventory;

public class OpeningStockClient : IOpeningStockClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/opening-stock";

    public OpeningStockClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<OpeningStockEntryDto>> CreateAsync(
        CreateOpeningStockEntryRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var entry = await _apiClient.PostAsync<CreateOpeningStockEntryRequest, OpeningStockEntryDto>(
                BaseUrl, request, cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryDto>> UpdateAsync(
        Guid id,
        UpdateOpeningStockEntryRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var entry = await _apiClient.PutAsync<UpdateOpeningStockEntryRequest, OpeningStockEntryDto>(
                $"{BaseUrl}/{id}", request, cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiNotFoundException)
        {
            // Only UpdateAsync and GetByIdAsync replace a not-found error with a fixed message;
            // the line and action methods pass the exception text through.
            return Result<OpeningStockEntryDto>.Failure("Opening stock entry not found");
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var entry = await _apiClient.GetAsync<OpeningStockEntryDto>($"{BaseUrl}/{id}", cancellationToken: cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiNotFoundException)
        {
            return Result<OpeningStockEntryDto>.Failure("Opening stock entry not found");
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<PaginatedList<OpeningStockEntryDto>>> GetListAsync(
        OpeningStockEntryFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // BuildQueryString reads request members directly, so a null request throws a
            // NullReferenceException here, which is not an ApiException and so escapes the method.
            var queryParams = BuildQueryString(request);
            var result = await _apiClient.GetAsync<PaginatedList<OpeningStockEntryDto>>(
                $"{BaseUrl}?{queryParams}", cancellationToken: cancellationToken);
            return Result<PaginatedList<OpeningStockEntryDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<OpeningStockEntryDto>>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryLineDto>> AddLineAsync(
        Guid entryId,
        OpeningStockLineRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Lines are added under the parent entry's route, so the entry id the caller passes
            // decides which entry receives the line.
            var line = await _apiClient.PostAsync<OpeningStockLineRequest, OpeningStockEntryLineDto>(
                $"{BaseUrl}/{entryId}/lines", request, cancellationToken);
            return Result<OpeningStockEntryLineDto>.Success(line);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryLineDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryLineDto>> UpdateLineAsync(
        Guid entryId,
        Guid lineId,
        UpdateOpeningStockLineRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var line = await _apiClient.PutAsync<UpdateOpeningStockLineRequest, OpeningStockEntryLineDto>(
                $"{BaseUrl}/{entryId}/lines/{lineId}", request, cancellationToken);
            return Result<OpeningStockEntryLineDto>.Success(line);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryLineDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<bool>> RemoveLineAsync(
        Guid entryId,
        Guid lineId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The bool the server returns is discarded; once DeleteAsync completes without an
            // ApiException the result is Success(true), so a failure never shows up as false.
            await _apiClient.DeleteAsync<bool>($"{BaseUrl}/{entryId}/lines/{lineId}", cancellationToken);
            return Result<bool>.Success(true);
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryDto>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The action takes no input, so an empty anonymous object is sent as the body; the
            // entry in the response is returned as-is.
            var entry = await _apiClient.PostAsync<object, OpeningStockEntryDto>(
                $"{BaseUrl}/{id}/post", new { }, cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryDto>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var entry = await _apiClient.PostAsync<object, OpeningStockEntryDto>(
                $"{BaseUrl}/{id}/cancel", new { }, cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    public async Task<Result<OpeningStockEntryDto>> ReverseAsync(
        Guid id,
        ReverseOpeningStockEntryRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Unlike posting and cancelling, reversal sends a request body to the reverse segment.
            var entry = await _apiClient.PostAsync<ReverseOpeningStockEntryRequest, OpeningStockEntryDto>(
                $"{BaseUrl}/{id}/reverse", request, cancellationToken);
            return Result<OpeningStockEntryDto>.Success(entry);
        }
        catch (ApiException ex)
        {
            return Result<OpeningStockEntryDto>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Builds the query without a leading question mark. Paging and sort order are always sent;
    /// each filter is added only when set. For example PageNumber 2, PageSize 20, SortDescending
    /// true and SearchTerm "red box" give
    /// pageNumber=2&amp;pageSize=20&amp;sortDescending=true&amp;searchTerm=red%20box.
    /// </summary>
    private static string BuildQueryString(OpeningStockEntryFilterRequest request)
    {
        // bool.ToString yields True or False, so it is lowercased to send true or false.
        var parameters = new List<string>
        {
            $"pageNumber={request.PageNumber}",
            $"pageSize={request.PageSize}",
            $"sortDescending={request.SortDescending.ToString().ToLower()}"
        };

        if (request.WarehouseId.HasValue)
            parameters.Add($"warehouseId={request.WarehouseId}");

        if (request.Status.HasValue)
            parameters.Add($"status={request.Status}");

        if (request.Reason.HasValue)
            parameters.Add($"reason={request.Reason}");

        // Dates are written as yyyy-MM-dd with the invariant culture, so any time of day is
        // dropped and the text does not change with the current culture.
        if (request.FromDate.HasValue)
            parameters.Add($"fromDate={request.FromDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");

        if (request.ToDate.HasValue)
            parameters.Add($"toDate={request.ToDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}");

        // The search term is percent-escaped so spaces, & or = inside it cannot split the query;
        // an empty string is skipped like null.
        if (!string.IsNullOrEmpty(request.SearchTerm))
            parameters.Add($"searchTerm={Uri.EscapeDataString(request.SearchTerm)}");

        // SortBy is appended as given, without escaping, and is omitted when null or empty.
        if (!string.IsNullOrEmpty(request.SortBy))
            parameters.Add($"sortBy={request.SortBy}");

        // Joining with & keeps the order in which parameters were added, paging first and optional
        // filters after.
        return string.Join("&", parameters);
    }
}
