/*
 * Adds a paged listing to the shared entity operations for menu item modifier groups. Called with
 * no arguments, it requests page 1 of 20 sorted by name ascending, with no active-status or tenant
 * filter.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroups;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for MenuItemModifierGroup management.
/// </summary>
public interface IMenuItemModifierGroupClient :
    IEntityClient<MenuItemModifierGroupDto, CreateMenuItemModifierGroupRequest, UpdateMenuItemModifierGroupRequest>
{
    Task<Result<PaginatedList<MenuItemModifierGroupDto>>> GetPagedAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
}
