/*
 * Wraps the refund endpoints under api/pos/refunds in typed calls over an injected HttpClient,
 * whose base address resolves the relative paths. GetAllAsync builds a paged, filtered query
 * string by hand, while the other methods put ids in the path and send either JSON bodies or
 * body-less POSTs. Each mutating call returns the refund the server sends back, and failures reach
 * the caller as exceptions, not result objects. The class keeps no state beyond the HttpClient and
 * enforces no order among its calls.
 */
using System.Globalization;
using System.Net.Http.Json;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Refunds;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for Refund Transaction operations.
/// </summary>
public class RefundTransactionClient : IRefundTransactionClient
{
    private readonly HttpClient _httpClient;
    /// <summary>
    /// No leading slash, so a base address ending in '/' keeps its own path in front of this one.
    /// </summary>
    private const string BasePath = "api/pos/refunds";

    public RefundTransactionClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<PaginatedList<RefundTransactionDto>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        int? status = null,
        int? type = null,
        Guid? branchId = null,
        DateTime? fromDate = null,
        DateTime? toDate = null,
        string? sortBy = null,
        bool sortDescending = true,
        CancellationToken cancellationToken = default)
    {
        // These three are always sent and not range-checked, so a zero or negative page goes to
        // the server as is; the bool prints as True or False.
        var queryParams = new List<string>
        {
            $"pageNumber={pageNumber}",
            $"pageSize={pageSize}",
            $"sortDescending={sortDescending}"
        };

        // The search term is escaped, since free text may hold '&', '=' or spaces that would
        // split the query string.
        if (!string.IsNullOrEmpty(searchTerm))
            queryParams.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");
        if (status.HasValue)
            queryParams.Add($"status={status.Value}");
        if (type.HasValue)
            queryParams.Add($"type={type.Value}");
        if (branchId.HasValue)
            queryParams.Add($"branchId={branchId.Value}");
        // The round-trip "O" format is escaped because its ':' characters and any '+' offset would
        // otherwise be misread, since a raw '+' is commonly decoded as a space.
        if (fromDate.HasValue)
            queryParams.Add($"fromDate={Uri.EscapeDataString(fromDate.Value.ToString("O", CultureInfo.InvariantCulture))}");
        if (toDate.HasValue)
            queryParams.Add($"toDate={Uri.EscapeDataString(toDate.Value.ToString("O", CultureInfo.InvariantCulture))}");
        if (!string.IsNullOrEmpty(sortBy))
            queryParams.Add($"sortBy={sortBy}");

        // With pageNumber 2, status 1 and nothing else set, this yields
        // api/pos/refunds?pageNumber=2&pageSize=10&sortDescending=True&status=1.
        var url = $"{BasePath}?{string.Join("&", queryParams)}";
        // A non-success status throws HttpRequestException here, so only a successful body reaches
        // the null check.
        var response = await _httpClient.GetFromJsonAsync<PaginatedList<RefundTransactionDto>>(url, cancellationToken);

        // A JSON null body becomes an empty page instead of null; it keeps the requested pageSize
        // but not the requested pageNumber.
        return response ?? new PaginatedList<RefundTransactionDto>(new List<RefundTransactionDto>(), 0, 1, pageSize);
    }

    /// <summary>
    /// A missing refund throws on its error status; null comes back only when the body itself is
    /// JSON null.
    /// </summary>
    public async Task<RefundTransactionDto?> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return await _httpClient.GetFromJsonAsync<RefundTransactionDto>($"{BasePath}/{id}", cancellationToken);
    }

    public async Task<List<RefundTransactionDto>> GetByOrderAsync(Guid orderId, CancellationToken cancellationToken = default)
    {
        // A null body becomes an empty list, so callers can enumerate the result without a null
        // check.
        return await _httpClient.GetFromJsonAsync<List<RefundTransactionDto>>($"{BasePath}/order/{orderId}", cancellationToken)
            ?? new List<RefundTransactionDto>();
    }

    /// <summary>
    /// The status is checked before the body is read, so an error response throws
    /// HttpRequestException and is never parsed. A body that parses to null throws
    /// InvalidOperationException, so the result is never null. The methods below follow the same
    /// steps.
    /// </summary>
    public async Task<RefundTransactionDto> CreateAsync(CreateRefundTransactionRequest request, CancellationToken cancellationToken = default)
    {
        var response = await _httpClient.PostAsJsonAsync(BasePath, request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to create refund");
    }

    public async Task<RefundTransactionDto> QuickRefundAsync(QuickRefundRequest request, CancellationToken cancellationToken = default)
    {
        // This path is written out in full rather than built from BasePath, so a change to
        // BasePath does not reach it.
        var response = await _httpClient.PostAsJsonAsync("api/pos/refunds/quick", request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to process quick refund");
    }

    public async Task<RefundTransactionDto> AddItemAsync(Guid refundId, AddRefundItemRequest request, CancellationToken cancellationToken = default)
    {
        var response = await _httpClient.PostAsJsonAsync($"{BasePath}/{refundId}/items", request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to add item");
    }

    public async Task<RefundTransactionDto> RemoveItemAsync(Guid refundId, Guid itemId, CancellationToken cancellationToken = default)
    {
        // The DELETE response body is parsed as the refund, and a null body throws as in the other
        // calls.
        var response = await _httpClient.DeleteAsync($"{BasePath}/{refundId}/items/{itemId}", cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to remove item");
    }

    /// <summary>
    /// approvalThreshold defaults to 50 and is always sent, and the POST itself has no body.
    /// </summary>
    public async Task<RefundTransactionDto> SubmitAsync(Guid id, decimal approvalThreshold = 50m, CancellationToken cancellationToken = default)
    {
        // The threshold goes in the query string with the invariant culture's decimal format, so
        // 50.5 always appears as "50.5".
        var response = await _httpClient.PostAsync($"{BasePath}/{id}/submit?approvalThreshold={approvalThreshold.ToString(CultureInfo.InvariantCulture)}", null, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to submit");
    }

    public async Task<RefundTransactionDto> ApproveAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Null content sends a body-less POST, so the id in the path alone selects the refund, as
        // in ProcessAsync.
        var response = await _httpClient.PostAsync($"{BasePath}/{id}/approve", null, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to approve");
    }

    public async Task<RefundTransactionDto> RejectAsync(Guid id, RejectRefundRequest request, CancellationToken cancellationToken = default)
    {
        // Reject and cancel, unlike approve and process, send their request object as a JSON body.
        var response = await _httpClient.PostAsJsonAsync($"{BasePath}/{id}/reject", request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to reject");
    }

    public async Task<RefundTransactionDto> ProcessAsync(Guid id, CancellationToken cancellationToken = default)
    {
        var response = await _httpClient.PostAsync($"{BasePath}/{id}/process", null, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to process");
    }

    public async Task<RefundTransactionDto> CancelAsync(Guid id, CancelRefundRequest request, CancellationToken cancellationToken = default)
    {
        var response = await _httpClient.PostAsJsonAsync($"{BasePath}/{id}/cancel", request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<RefundTransactionDto>(cancellationToken: cancellationToken)
            ?? throw new InvalidOperationException("Failed to cancel");
    }
}
