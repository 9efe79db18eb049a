/*
 * Menu item category client built on the generic EntityClient, which receives the API client and
 * the api/pos/menu-categories root. It adds only a filtered, paged listing. That listing passes
 * the whole filter request as query parameters and goes through ExecuteApiCall, so the plain paged
 * list is wrapped in a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemCategories;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for managing menu item categories.
/// </summary>
public class MenuItemCategoryClient : EntityClient<MenuItemCategoryDto, CreateMenuItemCategoryRequest, UpdateMenuItemCategoryRequest>, IMenuItemCategoryClient
{
    /// <summary>
    /// A separate reference from the one handed to the base class, used only by GetAllAsync here.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/menu-categories";

    public MenuItemCategoryClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets all menu item categories for the current tenant (with filters)
    /// </summary>
    public Task<Result<PaginatedList<MenuItemCategoryDto>>> GetAllAsync(MenuItemCategoryFilterRequest filterRequest, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () =>
        {
            // The entire filterRequest object is passed as the query parameters, so the way
            // IApiClient serializes its properties decides which filters reach the server.
            return await _apiClient.GetAsync<PaginatedList<MenuItemCategoryDto>>(BaseUrl, filterRequest, cancellationToken);
        });
    }
}
