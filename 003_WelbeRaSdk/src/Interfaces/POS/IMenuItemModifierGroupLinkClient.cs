using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for MenuItem-ModifierGroup link management.
/// Handles assigning modifier groups to menu items.
/// </summary>
public interface IMenuItemModifierGroupLinkClient
{
    #region Commands

    /// <summary>
    /// Assign a modifier group to a menu item.
    /// </summary>
    Task<Result<MenuItemModifierGroupLinkDto>> AssignModifierGroupAsync(
        AssignModifierGroupRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Update a modifier group link.
    /// </summary>
    Task<Result<MenuItemModifierGroupLinkDto>> UpdateLinkAsync(
        Guid id,
        UpdateModifierGroupLinkRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Remove a modifier group link.
    /// </summary>
    Task<Result<bool>> RemoveLinkAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    #endregion

    #region Queries

    /// <summary>
    /// Get a modifier group link by ID.
    /// </summary>
    Task<Result<MenuItemModifierGroupLinkDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Get modifier group links for a menu item.
    /// </summary>
    Task<Result<List<MenuItemModifierGroupLinkDto>>> GetByMenuItemAsync(
        Guid menuItemId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Get menu items linked to a modifier group.
    /// </summary>
    Task<Result<List<MenuItemModifierGroupLinkDto>>> GetByModifierGroupAsync(
        Guid modifierGroupId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Get complete modifier group details for a menu item.
    /// </summary>
    Task<Result<List<MenuItemModifierGroupDetailDto>>> GetModifierDetailsForMenuItemAsync(
        Guid menuItemId,
        CancellationToken cancellationToken = default);

    #endregion
}
