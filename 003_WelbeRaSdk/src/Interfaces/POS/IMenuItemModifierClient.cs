using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for MenuItemModifier management.
/// </summary>
public interface IMenuItemModifierClient :
    IEntityClient<MenuItemModifierDto, CreateMenuItemModifierRequest, UpdateMenuItemModifierRequest>
{
    /// <summary>
    /// modifierGroupId has no default and must be passed even when null. Paging starts at 1 with 20
    /// rows per page, sorted by name ascending.
    /// </summary>
    Task<Result<PaginatedList<MenuItemModifierDto>>> GetPagedAsync(
        Guid? modifierGroupId,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    
    /// <summary>
    /// Unpaged list of a group's modifiers, compared with GetPagedAsync.
    /// </summary>
    Task<Result<List<MenuItemModifierDto>>> GetAllByGroupAsync(Guid modifierGroupId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns group details with their modifiers for a menu item, not a flat modifier list.
    /// </summary>
    Task<Result<List<MenuItemModifierGroupDetailDto>>> GetByMenuItemAsync(Guid menuItemId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns all modifier groups and their modifiers that apply to the given order type.
    /// Used by POS and Digital Menu to populate the item modifier dialog.
    /// </summary>
    Task<Result<List<MenuItemModifierGroupsDto>>> GetPosMenuAsync(OrderType orderType, CancellationToken cancellationToken = default);
}
