/*
 * Reads and changes the supplier configurations attached to products through one base route, and
 * wraps each API call in ExecuteApiCall so every method returns a Result. Listing is by product id
 * under "/product/{productId}", and single items are addressed by their own id. Create and update
 * add a null check on the reply inside the wrapped delegate. The reads and the delete pass the
 * reply through unchanged.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;

namespace WelbeRa.Sdk.Services.Inventory;

public class ProductSupplierConfigurationClient : BaseSdkClient, IProductSupplierConfigurationClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/product-supplier-configurations";

    public ProductSupplierConfigurationClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<ProductSupplierConfigurationDto>>> GetByProductIdAsync(
        Guid productId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.GetAsync<List<ProductSupplierConfigurationDto>>(
            $"{BaseUrl}/product/{productId}",
            cancellationToken: cancellationToken));
    }

    public Task<Result<ProductSupplierConfigurationDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.GetAsync<ProductSupplierConfigurationDto>(
            $"{BaseUrl}/{id}",
            cancellationToken: cancellationToken));
    }

    public async Task<Result<ProductSupplierConfigurationDto>> CreateAsync(
        CreateProductSupplierConfigurationRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            var response = await _apiClient.PostAsync<CreateProductSupplierConfigurationRequest, ProductSupplierConfigurationDto>(
                BaseUrl,
                request,
                cancellationToken);
            
            // A null body becomes an InvalidOperationException thrown inside the delegate, so
            // ExecuteApiCall receives an exception instead of a null value to wrap.
            if (response == null)
            {
                throw new InvalidOperationException("API returned null");
            }
            
            return response;
        });
    }

    public async Task<Result<ProductSupplierConfigurationDto>> UpdateAsync(
        Guid id,
        UpdateProductSupplierConfigurationRequest request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            // The id only selects the route, and the request body is sent as given, with no
            // comparison against the id.
            var response = await _apiClient.PutAsync<UpdateProductSupplierConfigurationRequest, ProductSupplierConfigurationDto>(
                $"{BaseUrl}/{id}",
                request,
                cancellationToken);
            
            if (response == null)
            {
                // Same null guard as creation: an empty update reply surfaces as an exception
                // inside the delegate.
                throw new InvalidOperationException("API returned null");
            }
            
            return response;
        });
    }

    public Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // The bool in the result is the value the server returns for the delete, not a constant
        // set by the client.
        return ExecuteApiCall(() => _apiClient.DeleteAsync<bool>(
            $"{BaseUrl}/{id}",
            cancellationToken));
    }
}
