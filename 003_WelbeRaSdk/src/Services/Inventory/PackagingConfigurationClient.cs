/*
 * Manages packaging configurations of products and of their variants over HTTP through the
 * injected API client. Each product-level or variant-level operation builds a route under
 * api/inventory/products and hands the API call to the inherited ExecuteApiCall, whose Result is
 * returned. The two obsolete methods only forward to the variant-level ones.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;

namespace WelbeRa.Sdk.Services.Inventory;

public class PackagingConfigurationClient : BaseSdkClient, IPackagingConfigurationClient
{
    /// <summary>
    /// Held by this class and captured by every delegate passed to ExecuteApiCall.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/inventory/products";

    public PackagingConfigurationClient(IApiClient apiClient)
    {
        // A null client is rejected here, before any delegate could capture it.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    #region Product-Level Packaging

    public Task<Result<List<PackagingConfigurationDto>>> GetByProductIdAsync(
        Guid productId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // Product-level configurations live at {productId}/packaging; the variant-level routes
            // insert variants/{variantId} before that segment.
            return await _apiClient.GetAsync<List<PackagingConfigurationDto>>(
                $"{BaseUrl}/{productId}/packaging",
                cancellationToken: cancellationToken);
        });
    }

    public async Task<Result<PackagingConfigurationDto>> CreateForProductAsync(
        Guid productId,
        CreatePackagingConfigDto request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            // A null response is turned into an InvalidOperationException inside the delegate, so
            // it is never handed back as a configuration value; the get and delete calls have no
            // such check.
            return await _apiClient.PostAsync<CreatePackagingConfigDto, PackagingConfigurationDto>(
                $"{BaseUrl}/{productId}/packaging",
                request,
                cancellationToken) ?? throw new InvalidOperationException("API returned null");
        });
    }

    public Task<Result<bool>> DeleteFromProductAsync(
        Guid productId,
        Guid configurationId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
        {
            // The task from DeleteAsync is returned directly, so the bool the server sends is
            // passed on to ExecuteApiCall rather than being replaced by a fixed true.
            return _apiClient.DeleteAsync<bool>(
                $"{BaseUrl}/{productId}/packaging/{configurationId}",
                cancellationToken);
        });
    }

    #endregion

    #region Variant-Level Packaging

    public Task<Result<List<PackagingConfigurationDto>>> GetByVariantIdAsync(
        Guid productId,
        Guid variantId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            return await _apiClient.GetAsync<List<PackagingConfigurationDto>>(
                $"{BaseUrl}/{productId}/variants/{variantId}/packaging",
                cancellationToken: cancellationToken);
        });
    }

    public async Task<Result<PackagingConfigurationDto>> CreateForVariantAsync(
        Guid productId,
        Guid variantId,
        CreatePackagingConfigDto request,
        CancellationToken cancellationToken = default)
    {
        return await ExecuteApiCall(async () =>
        {
            // Same null-to-exception rule as CreateForProductAsync, applied to the variant route.
            return await _apiClient.PostAsync<CreatePackagingConfigDto, PackagingConfigurationDto>(
                $"{BaseUrl}/{productId}/variants/{variantId}/packaging",
                request,
                cancellationToken) ?? throw new InvalidOperationException("API returned null");
        });
    }

    public Task<Result<bool>> DeleteFromVariantAsync(
        Guid productId,
        Guid variantId,
        Guid configurationId,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
        {
            // All three ids appear in the route, so a configuration id paired with the wrong
            // product or variant addresses a different path.
            return _apiClient.DeleteAsync<bool>(
                $"{BaseUrl}/{productId}/variants/{variantId}/packaging/{configurationId}",
                cancellationToken);
        });
    }

    #endregion

    #region Obsolete Methods (Backward Compatibility)

    [Obsolete("Use CreateForVariantAsync instead")]
    public Task<Result<PackagingConfigurationDto>> CreateAsync(
        Guid productId,
        Guid variantId,
        CreatePackagingConfigDto request,
        CancellationToken cancellationToken = default)
    {
        // Arguments pass through unchanged, so callers of the old name get exactly the
        // variant-level behaviour.
        return CreateForVariantAsync(productId, variantId, request, cancellationToken);
    }

    [Obsolete("Use DeleteFromVariantAsync instead")]
    public Task<Result<bool>> DeleteAsync(
        Guid productId,
        Guid variantId,
        Guid configurationId,
        CancellationToken cancellationToken = default)
    {
        // Forwards to DeleteFromVariantAsync with the same arguments and returns its task.
        return DeleteFromVariantAsync(productId, variantId, configurationId, cancellationToken);
    }

    #endregion
}
