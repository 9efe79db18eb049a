/*
 * Wraps the inventory API's product-variant endpoints so callers get each response as a Result
 * instead of raw HTTP output. Every method builds a route under the products path and passes one
 * IApiClient call to the inherited ExecuteApiCall, which produces the Result. Variants are always
 * addressed through their parent product's id, except in search, which takes only query
 * parameters. The injected client is the only state, and no call needs to come before another.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductVariants;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductVariantClient : BaseSdkClient, IProductVariantClient
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Prefix for the routes that go through a product id; SearchAsync spells out the same prefix
    /// in full.
    /// </summary>
    private const string BaseUrl = "api/inventory/products";

    public ProductVariantClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    #region Search Operations

    /// <summary>
    /// Filters are added only when set, so SearchAsync("red shirt", 2, 10) gives
    /// "api/inventory/products/variants/search?pageNumber=2&amp;pageSize=10&amp;searchTerm=red%20shirt&amp;isActive=True".
    /// </summary>
    public Task<Result<PaginatedList<ProductVariantDto>>> SearchAsync(
        string? searchTerm = null,
        int pageNumber = 1,
        int pageSize = 20,
        bool? isActive = true,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new List<string>
    {
        $"pageNumber={pageNumber}",
        $"pageSize={pageSize}"
    };

        if (!string.IsNullOrWhiteSpace(searchTerm))
        {
            queryParams.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");
        }

        // isActive defaults to true, so only active variants match unless the caller passes false,
        // or null to leave the filter out entirely; a C# bool prints as "True" or "False".
        if (isActive.HasValue)
        {
            queryParams.Add($"isActive={isActive.Value}");
        }

        var url = $"api/inventory/products/variants/search?{string.Join("&", queryParams)}";

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<ProductVariantDto>>(url, null, cancellationToken));
    }

    #endregion

    #region CRUD Operations

    public Task<Result<List<ProductVariantDto>>> GetByProductIdAsync(Guid productId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ProductVariantDto>>(
            $"{BaseUrl}/{productId}/variants", null, cancellationToken));
    }

    public Task<Result<ProductVariantDto>> GetByIdAsync(Guid productId, Guid variantId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<ProductVariantDto>(
            $"{BaseUrl}/{productId}/variants/{variantId}", null, cancellationToken));
    }

    public async Task<Result<ProductVariantDto>> CreateAsync(Guid productId, CreateProductVariantRequest request, CancellationToken cancellationToken = default)
    {
        // A null body is turned into an InvalidOperationException inside the lambda, so
        // ExecuteApiCall sees a thrown error rather than a null variant; UpdateAsync does the
        // same.
        return await ExecuteApiCall(async () =>
        {
            var response = await _apiClient.PostAsync<CreateProductVariantRequest, ProductVariantDto>(
                $"{BaseUrl}/{productId}/variants", request);
            return response ?? throw new InvalidOperationException("API returned null");
        });
    }

    public async Task<Result<ProductVariantDto>> UpdateAsync(Guid productId, Guid variantId, UpdateProductVariantRequest request, CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var response = await _apiClient.PutAsync<UpdateProductVariantRequest, ProductVariantDto>(
                $"{BaseUrl}/{productId}/variants/{variantId}", request);
            return response ?? throw new InvalidOperationException("API returned null");
        });
    }

    /// <summary>
    /// The server's bool answer is returned as the Result value.
    /// </summary>
    public Task<Result<bool>> DeleteAsync(Guid productId, Guid variantId, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{productId}/variants/{variantId}", cancellationToken));
    }

    #endregion
}
