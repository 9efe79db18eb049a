using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client for packaging configurations. A configuration belongs either to a whole product or to one
/// of its variants. Each Get, Create and Delete pair works on one of those two levels only, so the
/// level is chosen by picking the method.
/// </summary>
public interface IPackagingConfigurationClient
{
    /// <summary>
    /// Gets all packaging configurations for a product variant.
    /// </summary>
    Task<Result<List<PackagingConfigurationDto>>> GetByVariantIdAsync(Guid productId, Guid variantId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new packaging configuration for a product variant.
    /// </summary>
    Task<Result<PackagingConfigurationDto>> CreateForVariantAsync(Guid productId, Guid variantId,
        CreatePackagingConfigDto request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Deletes a packaging configuration from a product variant.
    /// </summary>
    Task<Result<bool>> DeleteFromVariantAsync(Guid productId, Guid variantId, Guid configurationId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all packaging configurations for a product.
    /// </summary>
    Task<Result<List<PackagingConfigurationDto>>> GetByProductIdAsync(Guid productId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new packaging configuration for a product.
    /// </summary>
    Task<Result<PackagingConfigurationDto>> CreateForProductAsync(Guid productId,
        CreatePackagingConfigDto request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Deletes a packaging configuration from a product.
    /// </summary>
    Task<Result<bool>> DeleteFromProductAsync(Guid productId, Guid configurationId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Has the same parameters as CreateForVariantAsync. It stays so existing callers still
    /// compile, but they get a warning naming the replacement.
    /// </summary>
    [Obsolete("Use CreateForVariantAsync instead")]
    Task<Result<PackagingConfigurationDto>> CreateAsync(Guid productId, Guid variantId,
        CreatePackagingConfigDto request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Has the same parameters as DeleteFromVariantAsync and stays for existing callers, who get a
    /// warning naming the replacement.
    /// </summary>
    [Obsolete("Use DeleteFromVariantAsync instead")]
    Task<Result<bool>> DeleteAsync(Guid productId, Guid variantId, Guid configurationId,
        CancellationToken cancellationToken = default);
}
