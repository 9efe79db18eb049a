using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Products;
using WelbeRa.Shared.Models.Inventory.SKUs;

/// <summary>
/// Interface for inventory product management operations
/// </summary>
public interface IInventoryService
{
    /// <summary>
    /// Gets all products with their variants and default SKU information
    /// </summary>
    /// <returns>List of detailed product information</returns>
    Task<Result<List<ProductDto>>> GetProductsAsync();

    /// <summary>
    /// Retrieves all product summaries with lightweight view optimized for list display.
    /// </summary>
    /// <returns>Result containing list of product summary DTOs</returns>
    Task<Result<List<ProductSummaryDto>>> GetProductSummariesAsync();

    /// <summary>
    /// Gets a single product by its unique identifier
    /// </summary>
    /// <param name="id">The unique identifier of the product</param>
    /// <returns>Product information if found, null otherwise</returns>
    Task<Result<ProductDto?>> GetProductByIdAsync(Guid id);

    /// <summary>
    /// Create a New Product
    /// </summary>
    /// <param name="request">Product create request</param>
    /// <returns>ProductID</returns>
    Task<Result<Guid>> CreateProductAsync(CreateProductRequest request);


    /// <summary>
    /// Update an exisiting product
    /// </summary>
    /// <param name="request">Request for update product</param>
    /// <returns>boolean value</returns>
    Task<Result<bool>> UpdateProductAsync(UpdateProductRequest request);

    /// <summary>
    /// Deletes a product by its unique identifier
    /// </summary>
    /// <param name="id">The unique identifier of the product to delete</param>
    /// <returns>True if deletion was successful, false otherwise</returns>
    Task<Result<bool>> DeleteProductAsync(Guid id);
}
