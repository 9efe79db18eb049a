using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemCategories;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for Menu Item Category management.
/// </summary>
public interface IMenuItemCategoryClient :
    IEntityClient<MenuItemCategoryDto, CreateMenuItemCategoryRequest, UpdateMenuItemCategoryRequest>
{
    /// <summary>
    /// Gets paginated menu item categories with advanced filtering.
    /// </summary>
    /// <param name="filterRequest">Filter request with search, sorting, pagination, and multi-tenant options.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Paginated list of menu item categories.</returns>
    Task<Result<PaginatedList<MenuItemCategoryDto>>> GetAllAsync(
        MenuItemCategoryFilterRequest filterRequest,
        CancellationToken cancellationToken = default);
}
