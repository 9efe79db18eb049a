/*
 * Declares calls that list a product's supplier configurations and that read, create, update and
 * delete one configuration by its own id, each wrapped in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IProductSupplierConfigurationClient
{
    Task<Result<List<ProductSupplierConfigurationDto>>> GetByProductIdAsync(Guid productId, CancellationToken cancellationToken = default);
    Task<Result<ProductSupplierConfigurationDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Create and update take no product id argument, so only the request type and the
    /// configuration id identify what is written.
    /// </summary>
    Task<Result<ProductSupplierConfigurationDto>> CreateAsync(CreateProductSupplierConfigurationRequest request, CancellationToken cancellationToken = default);
    Task<Result<ProductSupplierConfigurationDto>> UpdateAsync(Guid id, UpdateProductSupplierConfigurationRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
