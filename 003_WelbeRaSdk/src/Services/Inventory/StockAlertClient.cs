/*
 * Wraps the stock alert endpoints of an HTTP API so callers get a Result instead of an exception.
 * Each method builds a relative URL under a shared base path, calls the injected IApiClient with
 * GET or POST, and wraps the returned payload in Result.Success. An ApiException becomes
 * Result.Failure carrying its message, and any other exception type propagates unchanged. The
 * class holds no state besides the client and the path, so its methods can be called in any order.
 */
using System.Globalization;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.StockAlerts;

namespace WelbeRa.Sdk.Services.Inventory;

/// <summary>
/// Client implementation for stock alert operations.
/// </summary>
public class StockAlertClient : IStockAlertClient
{
    /// <summary>
    /// Every request goes through this injected transport; the constructor rejects null, so no
    /// method checks it again.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Relative root for all endpoints here; each method appends a segment such as /low-stock or
    /// /{id}/resolve.
    /// </summary>
    private const string BaseUrl = "api/inventory/stock-alerts";

    /// <summary>
    /// Initializes a new instance of the <see cref="StockAlertClient"/> class.
    /// </summary>
    public StockAlertClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc />
    public async Task<Result<List<LowStockAlertDto>>> GetLowStockAlertsAsync(
        Guid? warehouseId = null,
        bool includeOutOfStock = true)
    {
        try
        {
            // bool.ToString yields "True" or "False", so it is lowered to the form used for every
            // boolean query value in this class. includeOutOfStock is always sent, so the query is
            // never empty and the leading "?" below never dangles.
            var queryParams = new List<string> { $"includeOutOfStock={includeOutOfStock.ToString().ToLower()}" };
            if (warehouseId.HasValue) queryParams.Add($"warehouseId={warehouseId.Value}");

            var queryString = "?" + string.Join("&", queryParams);
            // Example: with no warehouse and the default flag the URL is
            // "api/inventory/stock-alerts/low-stock?includeOutOfStock=true"; a warehouse adds
            // "&warehouseId=" followed by the Guid, whose default text form needs no escaping.
            var url = $"{BaseUrl}/low-stock{queryString}";
            var response = await _apiClient.GetAsync<List<LowStockAlertDto>>(url);
            return Result<List<LowStockAlertDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<List<LowStockAlertDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<List<ExpiryAlertDto>>> GetExpiryAlertsAsync(
        Guid? warehouseId = null,
        int daysUntilExpiry = 30,
        bool includeExpired = true)
    {
        try
        {
            // Both values are always sent, so with the defaults the query starts
            // "?daysUntilExpiry=30&includeExpired=true".
            var queryParams = new List<string>
            {
                $"daysUntilExpiry={daysUntilExpiry}",
                $"includeExpired={includeExpired.ToString().ToLower()}"
            };
            if (warehouseId.HasValue) queryParams.Add($"warehouseId={warehouseId.Value}");

            var queryString = "?" + string.Join("&", queryParams);
            var url = $"{BaseUrl}/expiry{queryString}";
            var response = await _apiClient.GetAsync<List<ExpiryAlertDto>>(url);
            return Result<List<ExpiryAlertDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<List<ExpiryAlertDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<PaginatedList<StockAlertHistoryDto>>> GetAlertHistoryAsync(
        StockAlertFilterRequest filter)
    {
        try
        {
            // Paging and sorting are always sent; every other filter is added only when it has a
            // value, so an unset filter is absent from the URL rather than sent empty.
            var queryParams = new List<string>
            {
                $"pageNumber={filter.PageNumber}",
                $"pageSize={filter.PageSize}",
                $"sortBy={filter.SortBy}",
                $"sortDescending={filter.SortDescending.ToString().ToLower()}"
            };

            if (filter.AlertType.HasValue)
                queryParams.Add($"alertType={filter.AlertType.Value}");
            if (filter.AlertLevel.HasValue)
                queryParams.Add($"alertLevel={filter.AlertLevel.Value}");
            if (filter.WarehouseId.HasValue)
                queryParams.Add($"warehouseId={filter.WarehouseId.Value}");
            if (filter.ProductId.HasValue)
                queryParams.Add($"productId={filter.ProductId.Value}");
            if (filter.ProductVariantId.HasValue)
                queryParams.Add($"productVariantId={filter.ProductVariantId.Value}");
            if (filter.IsResolved.HasValue)
                queryParams.Add($"isResolved={filter.IsResolved.Value.ToString().ToLower()}");
            if (filter.WasEmailSent.HasValue)
                queryParams.Add($"wasEmailSent={filter.WasEmailSent.Value.ToString().ToLower()}");
            // Dates use the round-trip "O" format in the invariant culture and are then
            // percent-escaped, because that format contains ':' and may contain '+', which a query
            // string would otherwise read as a space.
            if (filter.FromDate.HasValue)
                queryParams.Add($"fromDate={Uri.EscapeDataString(filter.FromDate.Value.ToString("O", CultureInfo.InvariantCulture))}");
            if (filter.ToDate.HasValue)
                queryParams.Add($"toDate={Uri.EscapeDataString(filter.ToDate.Value.ToString("O", CultureInfo.InvariantCulture))}");

            var queryString = "?" + string.Join("&", queryParams);
            var url = $"{BaseUrl}/history{queryString}";
            var response = await _apiClient.GetAsync<PaginatedList<StockAlertHistoryDto>>(url);
            return Result<PaginatedList<StockAlertHistoryDto>>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<StockAlertHistoryDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<SendAlertsResult>> SendLowStockAlertsAsync(bool sendEmails = true)
    {
        try
        {
            // The trigger needs no payload, so an empty object is posted and the only input is the
            // sendEmails flag in the query.
            var url = $"{BaseUrl}/low-stock/send?sendEmails={sendEmails.ToString().ToLower()}";
            var response = await _apiClient.PostAsync<object, SendAlertsResult>(url, new { });
            return Result<SendAlertsResult>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<SendAlertsResult>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<SendAlertsResult>> SendExpiryAlertsAsync(bool sendEmails = true)
    {
        try
        {
            var url = $"{BaseUrl}/expiry/send?sendEmails={sendEmails.ToString().ToLower()}";
            var response = await _apiClient.PostAsync<object, SendAlertsResult>(url, new { });
            return Result<SendAlertsResult>.Success(response);
        }
        catch (ApiException ex)
        {
            return Result<SendAlertsResult>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<StockAlertHistoryDto>> ResolveAlertAsync(
        Guid id,
        string? resolutionNotes = null)
    {
        try
        {
            // The id travels both in the route and in the request body; resolutionNotes may be
            // null.
            var request = new ResolveAlertRequest { Id = id, ResolutionNotes = resolutionNotes };
            var response = await _apiClient.PostAsync<ResolveAlertRequest, StockAlertHistoryDto>(
                $"{BaseUrl}/{id}/resolve", request);
            return Result<StockAlertHistoryDto>.Success(response);
        }
        catch (ApiNotFoundException)
        {
            // A not-found error returns a fixed message instead of the exception text; this clause
            // sits before the general ApiException one so it is tried first.
            return Result<StockAlertHistoryDto>.Failure("Alert not found");
        }
        catch (ApiException ex)
        {
            return Result<StockAlertHistoryDto>.Failure(ex.Message);
        }
    }
}
