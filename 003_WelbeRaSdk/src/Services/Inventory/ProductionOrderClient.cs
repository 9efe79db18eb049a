/*
 * Calls the production order endpoints and builds query strings by hand rather than passing a
 * parameter object. GetAllAsync always sends paging and sorting and adds each optional filter only
 * when it has a value. GetSummaryAsync sends only the filters given and drops the '?' when there
 * are none. Completing and cancelling are posts to action routes under the order id, and every
 * method passes its call to ExecuteApiCall to get a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Contracts.Enums.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductionOrders;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductionOrderClient : BaseSdkClient, IProductionOrderClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/production-orders";

    public ProductionOrderClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<ProductionOrderDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "producedOn",
        bool sortDescending = true,
        Guid? recipeId = null,
        Guid? warehouseId = null,
        ProductionOrderStatus? status = null,
        DateTime? fromUtc = null,
        DateTime? toUtc = null,
        CancellationToken cancellationToken = default)
    {
        // These four parameters always appear. With the defaults the query is
        // pageNumber=1&pageSize=20&sortBy=producedOn&sortDescending=True, because a bool
        // interpolates as True or False.
        var queryParams = new List<string>
        {
            $"pageNumber={pageNumber}",
            $"pageSize={pageSize}",
            $"sortBy={sortBy}",
            $"sortDescending={sortDescending}"
        };

        // An empty or null search term is left out. A given term is escaped so that spaces or '&'
        // cannot break the query.
        if (!string.IsNullOrEmpty(searchTerm))
            queryParams.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");

        if (recipeId.HasValue)
            queryParams.Add($"recipeId={recipeId.Value}");

        if (warehouseId.HasValue)
            queryParams.Add($"warehouseId={warehouseId.Value}");

        // An enum interpolates as its member name, not its number.
        if (status.HasValue)
            queryParams.Add($"status={status.Value}");

        // The round-trip "o" format gives ISO 8601 with fractional seconds, plus an offset or Z
        // for local or UTC kinds. Escaping turns its colons and any '+' into percent codes so the
        // value arrives intact.
        if (fromUtc.HasValue)
            queryParams.Add($"fromUtc={Uri.EscapeDataString(fromUtc.Value.ToString("o"))}");

        if (toUtc.HasValue)
            queryParams.Add($"toUtc={Uri.EscapeDataString(toUtc.Value.ToString("o"))}");

        // The parts are joined with '&' and appended after '?' below. GetAsync gets no query
        // object here, so this string carries every parameter.
        var queryString = string.Join("&", queryParams);

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<ProductionOrderDto>>(
            $"{BaseUrl}?{queryString}",
            cancellationToken: cancellationToken));
    }

    public Task<Result<ProductionOrderDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<ProductionOrderDto>(
            $"{BaseUrl}/{id}",
            cancellationToken: cancellationToken));
    }

    public Task<Result<ProductionOrderDto>> CreateAsync(
        CreateProductionOrderRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateProductionOrderRequest, ProductionOrderDto>(
            BaseUrl,
            request,
            cancellationToken));
    }

    public Task<Result<ProductionOrderDto>> CompleteAsync(
        Guid id,
        CompleteProductionOrderRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.PostAsync<CompleteProductionOrderRequest, ProductionOrderDto>(
            $"{BaseUrl}/{id}/complete",
            request,
            cancellationToken));
    }

    public Task<Result<ProductionOrderDto>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // Cancelling needs only the id in the route, so a default (null) body is posted.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, ProductionOrderDto>(
            $"{BaseUrl}/{id}/cancel",
            default,
            cancellationToken));
    }

    public Task<Result<ProductionSummaryDto>> GetSummaryAsync(
        DateTime? fromUtc = null,
        DateTime? toUtc = null,
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new List<string>();

        if (fromUtc.HasValue)
            queryParams.Add($"fromUtc={Uri.EscapeDataString(fromUtc.Value.ToString("o"))}");

        if (toUtc.HasValue)
            queryParams.Add($"toUtc={Uri.EscapeDataString(toUtc.Value.ToString("o"))}");

        if (warehouseId.HasValue)
            queryParams.Add($"warehouseId={warehouseId.Value}");

        // With no filters the url is just api/inventory/production-orders/summary; with only
        // warehouseId W it becomes api/inventory/production-orders/summary?warehouseId=W.
        var url = queryParams.Count > 0
            ? $"{BaseUrl}/summary?{string.Join("&", queryParams)}"
            : $"{BaseUrl}/summary";

        return ExecuteApiCall(() => _apiClient.GetAsync<ProductionSummaryDto>(
            url,
            cancellationToken: cancellationToken));
    }
}
