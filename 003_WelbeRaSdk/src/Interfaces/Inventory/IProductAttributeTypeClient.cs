/*
 * Declares a single lookup, a filtered paged list, an active-only list and create, update and
 * delete calls for product attribute types, each wrapped in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductAttributes;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IProductAttributeTypeClient
{
    Task<Result<ProductAttributeTypeDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// By default this returns page 1 with 10 items, sorted ascending. Every filter, from
    /// searchTerm to dataType, is nullable and defaults to null.
    /// </summary>
    Task<Result<PaginatedList<ProductAttributeTypeDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        string? appliesTo = null,
        string? dataType = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns a plain list rather than a page, and appliesTo is its only filter, which is
    /// optional.
    /// </summary>
    Task<Result<List<ProductAttributeTypeDto>>> GetActiveAsync(string? appliesTo = null, CancellationToken cancellationToken = default);
    Task<Result<ProductAttributeTypeDto>> CreateAsync(CreateProductAttributeTypeRequest request, CancellationToken cancellationToken = default);
    Task<Result<ProductAttributeTypeDto>> UpdateAsync(Guid id, UpdateProductAttributeTypeRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
