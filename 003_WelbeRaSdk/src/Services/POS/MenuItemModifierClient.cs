/*
 * Wraps the POS menu-modifier endpoints as typed calls returning Result values. EntityClient
 * supplies the standard entity operations on the same base route. This class adds a paged query
 * that can filter by modifier group, an unpaged list for one group, the groups with their
 * modifiers for a menu item, and a POS menu for one order type. Each method wraps a single
 * IApiClient GET in ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using System.Threading;
using System.Threading.Tasks;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for managing Menu Modifiers in the POS module
/// </summary>
public class MenuItemModifierClient(IApiClient apiClient)
    : EntityClient<MenuItemModifierDto, CreateMenuItemModifierRequest, UpdateMenuItemModifierRequest>(apiClient, BaseUrl), IMenuItemModifierClient
{
    /// <summary>
    /// Field initializers run before the base constructor call, so a null apiClient throws
    /// ArgumentNullException before EntityClient receives it.
    /// </summary>
    private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    /// <summary>
    /// The GetAll and pos-menu routes below are written out in full and are not built from this
    /// constant.
    /// </summary>
    private const string BaseUrl = "api/pos/menu-modifiers";

    /// <summary>Get paginated menu modifiers (optionally filtered by group)</summary>
    public Task<Result<PaginatedList<MenuItemModifierDto>>> GetPagedAsync(Guid? modifierGroupId,
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // modifierGroupId is nullable, so callers may leave the group filter out. It is sent
        // together with the paging, sort, active-status and tenant values.
        var queryParams = new
        {
            modifierGroupId,
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            tenantId
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<MenuItemModifierDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>Get all menu modifiers of a group</summary>
    public Task<Result<List<MenuItemModifierDto>>> GetAllByGroupAsync(Guid modifierGroupId, CancellationToken cancellationToken = default)
    {
        // Here the group id is required, and the result is a plain list with no paging.
        var queryParams = new { modifierGroupId };
        return ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierDto>>("api/pos/menu-modifiers/GetAll", queryParams, cancellationToken));
    }

    /// <summary>Get modifier groups and their modifiers assigned to a menu item</summary>
    public Task<Result<List<MenuItemModifierGroupDetailDto>>> GetByMenuItemAsync(Guid menuItemId, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierGroupDetailDto>>($"{BaseUrl}/by-menu-item/{menuItemId}", null, cancellationToken));

    /// <summary>
    /// The order type is required and is passed as the only query value for this route.
    /// </summary>
    public Task<Result<List<MenuItemModifierGroupsDto>>> GetPosMenuAsync(
        WelbeRa.Shared.Contracts.Enums.POS.OrderType orderType,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new { orderType };
        return ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierGroupsDto>>("api/pos/menu-modifiers/pos-menu", queryParams, cancellationToken));
    }
}
