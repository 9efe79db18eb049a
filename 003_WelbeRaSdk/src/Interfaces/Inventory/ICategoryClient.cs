using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Categories;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Client interface for category management operations.
/// </summary>
public interface ICategoryClient
{
    /// <summary>
    /// Gets a specific category by ID.
    /// </summary>
    Task<Result<CategoryDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all categories with pagination and filtering.
    /// </summary>
    Task<Result<PaginatedList<CategoryDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        bool includeSubCategories = false,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new category.
    /// </summary>
    Task<Result<CategoryDto>> CreateAsync(
        CreateCategoryRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an existing category.
    /// </summary>
    Task<Result<CategoryDto>> UpdateAsync(
        Guid id,
        UpdateCategoryRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Deletes a category.
    /// </summary>
    Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default);
}
