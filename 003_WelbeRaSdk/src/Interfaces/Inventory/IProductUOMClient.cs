/*
 * Declares calls for a product's units of measure: lookup by unit id or product id, create, update
 * and delete, plus two calls that mark one unit as base or default, each wrapped in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IProductUOMClient
{
    Task<Result<ProductUOMDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<List<ProductUOMDto>>> GetByProductIdAsync(Guid productId, CancellationToken cancellationToken = default);
    Task<Result<ProductUOMDto>> CreateAsync(CreateProductUOMRequest request, CancellationToken cancellationToken = default);
    Task<Result<ProductUOMDto>> UpdateAsync(Guid id, UpdateProductUOMRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<ProductUOMDto>> SetBaseUOMAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Both flags are required, so every call states the purchase default and the sales default
    /// together for the one unit id.
    /// </summary>
    Task<Result<ProductUOMDto>> SetDefaultAsync(Guid id, bool isPurchaseDefault, bool isSalesDefault, CancellationToken cancellationToken = default);
}
