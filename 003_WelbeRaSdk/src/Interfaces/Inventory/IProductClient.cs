using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Gets the basic create, read, update and delete calls from IEntityClient. On top of those it adds
/// filtered listing, lookup lists and code generation.
/// </summary>
public interface IProductClient : IEntityClient<ProductDto, CreateProductRequest, UpdateProductRequest>
{
    Task<Result<PaginatedList<ProductDto>>> GetAllAsync(
        ProductFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Categories and brands come back as plain strings, not as ids.
    /// </summary>
    Task<Result<List<string>>> GetCategoriesAsync(
        CancellationToken cancellationToken = default);

    Task<Result<List<string>>> GetBrandsAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Generates a unique product code based on the specified category. The category code acts as a prefix.
    /// </summary>
    /// <param name="categoryId">The category ID to use for the code prefix</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>The generated product code and category code</returns>
    Task<Result<GeneratedProductCodeDto>> GenerateCodeAsync(
        Guid categoryId,
        CancellationToken cancellationToken = default);
}
