/*
 * Calls the stock reservation endpoints of the inventory API and turns each reply, or each API
 * error, into a Result. Unlike the entity-based clients, it holds only an IApiClient and maps
 * errors itself. Every method awaits a single call inside a try block, wraps the deserialized body
 * in Success, and turns an ApiException into a Failure that carries the exception message. Methods
 * that address one reservation by id catch ApiNotFoundException first and report a fixed not-found
 * message. Query strings for the list and filter calls are built by hand and appended to the
 * route, and null is passed as the separate query argument.
 */
using System.Globalization;
using System.Linq;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockReservations;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Stock Reservation SDK client implementation
/// </summary>
public class StockReservationClient : IStockReservationClient
{
    /// <summary>
    /// Create a client for stock reservations
    /// </summary>
    public StockReservationClient(IApiClient apiClient)
    {
        // A null client fails here at construction rather than on the first request.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Every request in this class is built from this root; note the hyphenated stock-reservations
    /// segment.
    /// </summary>
    private const string BaseUrl = "api/inventory/stock-reservations";

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> CreateAsync(CreateStockReservationRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // Exceptions other than ApiException and types derived from it are not caught and
            // reach the caller unchanged.
            var result = await _apiClient.PostAsync<CreateStockReservationRequest, StockReservationDto>(BaseUrl, request, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiException ex)
        {
            // Only the exception's message text is kept in the Failure.
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> UpdateAsync(Guid id, UpdateStockReservationRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            var result = await _apiClient.PutAsync<UpdateStockReservationRequest, StockReservationDto>($"{BaseUrl}/{id}", request, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            // Caught before ApiException so that a missing reservation yields this fixed text
            // instead of the exception message. GetByIdAsync, ReleaseAsync, ConsumeAsync and
            // CancelAsync repeat the same mapping.
            return Result<StockReservationDto>.Failure("Stock reservation not found");
        }
        catch (ApiException ex)
        {
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        try
        {
            // Null query parameters mean the request carries nothing beyond the id in the path.
            var result = await _apiClient.GetAsync<StockReservationDto>($"{BaseUrl}/{id}", null, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockReservationDto>.Failure("Stock reservation not found");
        }
        catch (ApiException ex)
        {
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<PaginatedList<StockReservationDto>>> GetListAsync(StockReservationFilterRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            // The query is written into the URL string, so the query argument below stays null.
            // For example, PageNumber 2, PageSize 10, SortDescending true and SearchTerm "red box"
            // give
            // api/inventory/stock-reservations?pageNumber=2&pageSize=10&sortDescending=true&searchTerm=red%20box.
            var queryString = BuildQueryString(request);
            var result = await _apiClient.GetAsync<PaginatedList<StockReservationDto>>($"{BaseUrl}?{queryString}", null, cancellationToken);
            return Result<PaginatedList<StockReservationDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<StockReservationDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> ReleaseAsync(Guid id, string? releaseReason = null, CancellationToken cancellationToken = default)
    {
        try
        {
            // The id appears both in the route and in the body; releaseReason may be null and is
            // sent as is.
            var request = new ReleaseStockReservationRequest { Id = id, ReleaseReason = releaseReason };
            var result = await _apiClient.PostAsync<ReleaseStockReservationRequest, StockReservationDto>($"{BaseUrl}/{id}/release", request, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockReservationDto>.Failure("Stock reservation not found");
        }
        catch (ApiException ex)
        {
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> ConsumeAsync(Guid id, decimal quantity, CancellationToken cancellationToken = default)
    {
        try
        {
            // The quantity is passed through as given, and the id is repeated in the body as in
            // ReleaseAsync.
            var request = new ConsumeStockReservationRequest { Id = id, Quantity = quantity };
            var result = await _apiClient.PostAsync<ConsumeStockReservationRequest, StockReservationDto>($"{BaseUrl}/{id}/consume", request, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockReservationDto>.Failure("Stock reservation not found");
        }
        catch (ApiException ex)
        {
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockReservationDto>> CancelAsync(Guid id, string? cancelReason = null, CancellationToken cancellationToken = default)
    {
        try
        {
            // Unlike ReleaseAsync, the reason is posted as a bare string body rather than a
            // request object, and it may be null.
            var result = await _apiClient.PostAsync<string, StockReservationDto>($"{BaseUrl}/{id}/cancel", cancelReason, cancellationToken);
            return Result<StockReservationDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<StockReservationDto>.Failure("Stock reservation not found");
        }
        catch (ApiException ex)
        {
            return Result<StockReservationDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<List<StockReservationDto>>> GetActiveReservationsAsync(Guid? warehouseId = null, Guid? productId = null, Guid? productVariantId = null, CancellationToken cancellationToken = default)
    {
        try
        {
            // Only filters that have values are added, in the order warehouse, product, variant.
            // With none the URL is just .../active; with only productId it becomes
            // .../active?productId= followed by the Guid in its default hyphenated form.
            var queryParams = new List<string>();
            if (warehouseId.HasValue)
                queryParams.Add($"warehouseId={warehouseId}");
            if (productId.HasValue)
                queryParams.Add($"productId={productId}");
            if (productVariantId.HasValue)
                queryParams.Add($"productVariantId={productVariantId}");

            // The question mark is added here only when at least one filter exists, because an
            // empty list must leave the route bare.
            var queryString = queryParams.Any() ? "?" + string.Join("&", queryParams) : "";
            var result = await _apiClient.GetAsync<List<StockReservationDto>>($"{BaseUrl}/active{queryString}", null, cancellationToken);
            return Result<List<StockReservationDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<List<StockReservationDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<List<StockReservationDto>>> GetExpiringReservationsAsync(int hoursUntilExpiry = 24, CancellationToken cancellationToken = default)
    {
        try
        {
            // hoursUntilExpiry is written into the URL as given, so the default produces
            // .../expiring?hoursUntilExpiry=24.
            var result = await _apiClient.GetAsync<List<StockReservationDto>>($"{BaseUrl}/expiring?hoursUntilExpiry={hoursUntilExpiry}", null, cancellationToken);
            return Result<List<StockReservationDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<List<StockReservationDto>>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Produces the query text without a leading question mark. Paging and sort direction are
    /// always included, so the result is never empty and GetListAsync can always append it after
    /// "?". Every other filter is appended only when it is set.
    /// </summary>
    private static string BuildQueryString(StockReservationFilterRequest request)
    {
        // bool.ToString() returns True or False, and lowercasing turns that into true or false.
        var queryParams = new List<string>
        {
            $"pageNumber={request.PageNumber}",
            $"pageSize={request.PageSize}",
            $"sortDescending={request.SortDescending.ToString().ToLower()}"
        };

        if (request.WarehouseId.HasValue)
            queryParams.Add($"warehouseId={request.WarehouseId}");
        if (request.ProductId.HasValue)
            queryParams.Add($"productId={request.ProductId}");
        if (request.ProductVariantId.HasValue)
            queryParams.Add($"productVariantId={request.ProductVariantId}");
        if (request.ReservationType.HasValue)
            queryParams.Add($"reservationType={request.ReservationType}");
        if (request.Status.HasValue)
            queryParams.Add($"status={request.Status}");
        if (request.RelatedOrderId.HasValue)
            queryParams.Add($"relatedOrderId={request.RelatedOrderId}");
        // Dates use an invariant year-month-day T hour:minute:second pattern with no fractional
        // seconds and no offset, so client culture cannot change the text and sub-second precision
        // is dropped.
        if (request.ExpiresFrom.HasValue)
            queryParams.Add($"expiresFrom={request.ExpiresFrom.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)}");
        if (request.ExpiresTo.HasValue)
            queryParams.Add($"expiresTo={request.ExpiresTo.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)}");
        if (request.ReservedFrom.HasValue)
            queryParams.Add($"reservedFrom={request.ReservedFrom.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)}");
        if (request.ReservedTo.HasValue)
            queryParams.Add($"reservedTo={request.ReservedTo.Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)}");
        // HasValue has been checked, so ToString on the nullable bool returns True or False, which
        // is lowercased like sortDescending.
        if (request.IncludeExpired.HasValue)
            queryParams.Add($"includeExpired={request.IncludeExpired.ToString().ToLower()}");
        if (request.OnlyExpiringsSoon.HasValue)
            queryParams.Add($"onlyExpiringsSoon={request.OnlyExpiringsSoon.ToString().ToLower()}");
        // SearchTerm is percent-encoded, so spaces, ampersands or equals signs in it cannot split
        // the query; empty strings are skipped just like null.
        if (!string.IsNullOrEmpty(request.SearchTerm))
            queryParams.Add($"searchTerm={Uri.EscapeDataString(request.SearchTerm)}");
        if (!string.IsNullOrEmpty(request.SortBy))
            queryParams.Add($"sortBy={request.SortBy}");

        // Parameters are joined with ampersands in the order they were added.
        return string.Join("&", queryParams);
    }
}
