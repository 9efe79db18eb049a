/*
 * Wraps the POS menu-item endpoints as typed calls that return Result values. EntityClient
 * supplies the standard entity operations on the same base route, and this class adds a filtered
 * page query, bulk import, a version lookup and per-item prices. Each method builds a route and
 * hands one IApiClient call to ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.PriceLists;
using System.Threading;
using System.Threading.Tasks;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for managing Menu Items in the POS module
/// </summary>
public class MenuItemClient(IApiClient apiClient)
    : EntityClient<MenuItemDto, CreateMenuItemRequest, UpdateMenuItemRequest>(apiClient, BaseUrl), IMenuItemClient
{
    /// <summary>
    /// Field initializers run before the base constructor call, so a null apiClient throws
    /// ArgumentNullException before EntityClient ever receives it.
    /// </summary>
    private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    /// <summary>
    /// Shared with EntityClient through the base call, so changing it moves both the inherited
    /// routes and the ones built here.
    /// </summary>
    private const string BaseUrl = "api/pos/menu-items";

    public Task<Result<PaginatedList<MenuItemDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        bool? hasImage = null,
        Guid? categoryId = null,
        bool includeSubCategories = false,
        WelbeRa.Shared.Contracts.Enums.POS.OrderType? orderType = null,
        CancellationToken cancellationToken = default)
    {
        // The anonymous object's property names are the names GetAsync receives, so renaming a
        // parameter changes what is sent.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            hasImage,
            categoryId,
            includeSubCategories,
            orderType
        };

        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<MenuItemDto>>(BaseUrl, queryParams, cancellationToken));
    }

    /// <summary>
    /// Posts all rows in a single request to a literal route equal to BaseUrl plus /import, which
    /// does not follow changes to BaseUrl.
    /// </summary>
    public Task<Result<WelbeRa.Shared.Models.POS.MenuItems.ImportMenuItemsResult>> ImportAsync(
        List<WelbeRa.Shared.Models.POS.MenuItems.ImportMenuItemRow> rows,
        CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.PostAsync<List<WelbeRa.Shared.Models.POS.MenuItems.ImportMenuItemRow>, WelbeRa.Shared.Models.POS.MenuItems.ImportMenuItemsResult>("api/pos/menu-items/import", rows, cancellationToken));

    /// <summary>Get the current menu version</summary>
    public Task<Result<WelbeRa.Shared.Models.POS.MenuItems.MenuVersionDto>> GetVersionAsync(CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<WelbeRa.Shared.Models.POS.MenuItems.MenuVersionDto>("api/pos/menu-items/version", null, cancellationToken));

    /// <summary>Get prices for a specific menu item across all price lists</summary>
    public Task<Result<MenuItemPricesDto>> GetPricesAsync(Guid menuItemId, CancellationToken cancellationToken = default)
    {
        // The item id goes in the path, so an id g yields api/pos/menu-items/g/prices, and no
        // query object is sent.
        return ExecuteApiCall(() => _apiClient.GetAsync<MenuItemPricesDto>($"{BaseUrl}/{menuItemId}/prices", null, cancellationToken));
    }
}
