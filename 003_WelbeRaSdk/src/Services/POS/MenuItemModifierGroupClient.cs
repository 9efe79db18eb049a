/*
 * Wraps the POS menu-modifier-group endpoints. EntityClient supplies the standard entity
 * operations on the same base route, and this class adds one paged, searchable and sortable query
 * that returns a Result of a PaginatedList.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroups;
using System.Threading;
using System.Threading.Tasks;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for managing Menu Item Modifier Groups in the POS module
/// </summary>
public class MenuItemModifierGroupClient(IApiClient apiClient)
    : EntityClient<MenuItemModifierGroupDto, CreateMenuItemModifierGroupRequest, UpdateMenuItemModifierGroupRequest>(apiClient, BaseUrl), IMenuItemModifierGroupClient
{
    /// <summary>
    /// Field initializers run before the base constructor call, so a null apiClient throws
    /// ArgumentNullException before EntityClient receives it.
    /// </summary>
    private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    private const string BaseUrl = "api/pos/menu-modifier-groups";

    /// <summary>Get paginated menu item modifier groups</summary>
    public Task<Result<PaginatedList<MenuItemModifierGroupDto>>> GetPagedAsync(int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            tenantId
        };

        // Uses the same route as the inherited operations, with the query object carrying the
        // paging, sort, active-status and tenant values.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<MenuItemModifierGroupDto>>(BaseUrl, queryParams, cancellationToken));
    }
}
