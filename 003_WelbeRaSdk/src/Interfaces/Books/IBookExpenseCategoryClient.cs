/*
 * Calls for book expense categories; unlike IEntityClient it has no GetByIdAsync, and its
 * GetAllAsync takes an includeInactive flag.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Books.Categories;

namespace WelbeRa.Sdk.Interfaces.Books;

public interface IBookExpenseCategoryClient
{
    Task<Result<List<BookExpenseCategoryDto>>> GetAllAsync(bool includeInactive = false, CancellationToken ct = default);
    /// <summary>
    /// Create and update return the saved category as its DTO.
    /// </summary>
    Task<Result<BookExpenseCategoryDto>> CreateAsync(CreateBookExpenseCategoryRequest request, CancellationToken ct = default);
    Task<Result<BookExpenseCategoryDto>> UpdateAsync(Guid id, UpdateBookExpenseCategoryRequest request, CancellationToken ct = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default);
}
