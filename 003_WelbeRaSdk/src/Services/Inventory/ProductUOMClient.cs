/*
 * Manages the units of measure of products using the product base route. A single unit is
 * addressed as "/uoms/{id}" and a product's units as "/{productId}/uoms". Every method hands one
 * API call to ExecuteApiCall to get its Result, except that UpdateAsync can fail early without
 * calling the API. Base and default flags are changed by posting to action routes under a unit's
 * id.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductUOMClient : BaseSdkClient, IProductUOMClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/products";

    public ProductUOMClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<ProductUOMDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<ProductUOMDto>(
            $"{BaseUrl}/uoms/{id}",
            cancellationToken: cancellationToken));
    }

    public Task<Result<List<ProductUOMDto>>> GetByProductIdAsync(
        Guid productId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<ProductUOMDto>>(
            $"{BaseUrl}/{productId}/uoms",
            cancellationToken: cancellationToken));
    }

    public Task<Result<ProductUOMDto>> CreateAsync(
        CreateProductUOMRequest request,
        CancellationToken cancellationToken = default)
    {
        // The product id for the route is read from the request itself, so a request for product P
        // posts to api/inventory/products/P/uoms.
        return ExecuteApiCall(() => _apiClient.PostAsync<CreateProductUOMRequest, ProductUOMDto>(
            $"{BaseUrl}/{request.ProductId}/uoms",
            request,
            cancellationToken));
    }

    public Task<Result<ProductUOMDto>> UpdateAsync(
        Guid id,
        UpdateProductUOMRequest request,
        CancellationToken cancellationToken = default)
    {
        // A mismatch returns an already completed failed Task and sends nothing. For example, id A
        // with request.Id B fails here and ExecuteApiCall is never reached.
        if (id != request.Id)
        {
            return Task.FromResult(Result<ProductUOMDto>.Failure("ID in URL does not match request body"));
        }

        return ExecuteApiCall(() => _apiClient.PutAsync<UpdateProductUOMRequest, ProductUOMDto>(
            $"{BaseUrl}/uoms/{id}",
            request,
            cancellationToken));
    }

    public Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // The bool comes from the server reply rather than being fixed by the client.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>(
            $"{BaseUrl}/uoms/{id}",
            cancellationToken));
    }

    public Task<Result<ProductUOMDto>> SetBaseUOMAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // The action needs no payload, so the default (null) body is posted and the unit id in the
        // route carries the target.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, ProductUOMDto>(
            $"{BaseUrl}/uoms/{id}/set-base",
            default,
            cancellationToken));
    }

    public Task<Result<ProductUOMDto>> SetDefaultAsync(
        Guid id,
        bool isPurchaseDefault,
        bool isSalesDefault,
        CancellationToken cancellationToken = default)
    {
        // Both flags are always sent together in one anonymous body, whatever their values.
        var request = new
        {
            isPurchaseDefault,
            isSalesDefault
        };

        return ExecuteApiCall(() => _apiClient.PostAsync<object, ProductUOMDto>(
            $"{BaseUrl}/uoms/{id}/set-default",
            request,
            cancellationToken));
    }
}
