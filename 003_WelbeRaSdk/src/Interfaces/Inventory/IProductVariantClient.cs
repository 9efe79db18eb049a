/*
 * Declares calls for product variants: a paged search across all products, plus a per-product list
 * and read, create, update and delete calls, each wrapped in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductVariants;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IProductVariantClient
{
    /// <summary>
    /// Search all active product variants across all products (for use in dropdowns/combos).
    /// </summary>
    Task<Result<PaginatedList<ProductVariantDto>>> SearchAsync(
        string? searchTerm = null,
        int pageNumber = 1,
        int pageSize = 20,
        bool? isActive = true,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// SearchAsync defaults to page 1 of 20 with isActive set to true. Every other call is scoped
    /// by productId, and the single-variant calls take the variant id as a second key.
    /// </summary>
    Task<Result<List<ProductVariantDto>>> GetByProductIdAsync(Guid productId, CancellationToken cancellationToken = default);
    Task<Result<ProductVariantDto>> GetByIdAsync(Guid productId, Guid variantId, CancellationToken cancellationToken = default);
    Task<Result<ProductVariantDto>> CreateAsync(Guid productId, CreateProductVariantRequest request, CancellationToken cancellationToken = default);
    Task<Result<ProductVariantDto>> UpdateAsync(Guid productId, Guid variantId, UpdateProductVariantRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid productId, Guid variantId, CancellationToken cancellationToken = default);
}
