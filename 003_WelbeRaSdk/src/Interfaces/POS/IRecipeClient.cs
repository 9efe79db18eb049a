/*
 * Declares recipe management: paged search, lookup by id or by menu item, listing the menu items
 * already linked to a recipe, creation, update, deletion, status changes and cost recalculation.
 * Unlike the price list client, UpdateAsync takes no separate id, so the request itself has to
 * identify the recipe.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Recipes;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IRecipeClient
{
    /// <summary>
    /// Unlike the other paged clients here, searchTerm and sortBy are non-nullable and default to a
    /// blank string and "Name". The page size defaults to 10 rather than 20.
    /// </summary>
    Task<Result<PaginatedList<RecipeDto>>> GetAllAsync(
        int pageNumber = 1, int pageSize = 10, string searchTerm = "", string sortBy = "Name",
        bool sortDescending = false,
        Guid? menuItemId = null, bool? isActive = null, RecipeType? recipeType = null,
        RecipeStatus? status = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// The nullable result type allows a success that carries no recipe for that menu item.
    /// </summary>
    Task<Result<RecipeDto?>> GetByMenuItemIdAsync(Guid menuItemId, CancellationToken cancellationToken = default);
    // Distinct MenuItemIds that already have a recipe.
    Task<Result<List<Guid>>> GetLinkedMenuItemIdsAsync(CancellationToken cancellationToken = default);
    Task<Result<RecipeDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<RecipeDto>> CreateAsync(CreateRecipeRequest request, CancellationToken cancellationToken = default);
    Task<Result<RecipeDto>> UpdateAsync(UpdateRecipeRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns a dedicated cost result DTO rather than the recipe itself.
    /// </summary>
    Task<Result<RecipeCostResultDto>> RecalculateCostAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes the recipe id and the target RecipeStatus directly, without a request object.
    /// </summary>
    Task<Result<bool>> SetStatusAsync(Guid id, RecipeStatus status, CancellationToken cancellationToken = default);
}
