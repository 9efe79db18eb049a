/*
 * Gives access to product endpoints by extending the generic entity client with the product base
 * route. It adds filtered listing, the category and brand name lists, and product code generation.
 * Each added method hands a lambda that performs one GET to ExecuteApiCall, which produces the
 * Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductClient : EntityClient<ProductDto, CreateProductRequest, UpdateProductRequest>, IProductClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/products";

    public ProductClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<ProductDto>>> GetAllAsync(
        ProductFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        // The whole filter request object is handed to GetAsync as the query parameters, so its
        // properties decide which filters are sent.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<ProductDto>>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<List<string>>> GetCategoriesAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<string>>(
            $"{BaseUrl}/categories",
            cancellationToken: cancellationToken));
    }

    public Task<Result<List<string>>> GetBrandsAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<string>>(
            $"{BaseUrl}/brands",
            cancellationToken: cancellationToken));
    }

    public Task<Result<GeneratedProductCodeDto>> GenerateCodeAsync(
        Guid categoryId,
        CancellationToken cancellationToken = default)
    {
        // The category id goes in the path rather than the query string, for example
        // api/inventory/products/generate-code/{categoryId}.
        return ExecuteApiCall(() => _apiClient.GetAsync<GeneratedProductCodeDto>(
            $"{BaseUrl}/generate-code/{categoryId}",
            cancellationToken: cancellationToken));
    }
}
