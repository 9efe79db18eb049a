using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using System.Threading;
using System.Threading.Tasks;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Client for managing Menu Item Modifier Group Links in the POS module
/// </summary>
public class MenuItemModifierGroupLinkClient : BaseSdkClient, IMenuItemModifierGroupLinkClient
{
    /// <summary>
    /// This client derives from BaseSdkClient rather than EntityClient, so it has no generic CRUD
    /// methods. Every route it uses is written out below.
    /// </summary>
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/menu-item-modifier-links";

    /// <summary>
    /// This constructor is the only place the field is assigned, so every method here depends on
    /// its null check.
    /// </summary>
    public MenuItemModifierGroupLinkClient(IApiClient apiClient)
    {
        // A null client fails here, at construction, instead of on the first request.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>Assign a modifier group to a menu item</summary>
    public Task<Result<MenuItemModifierGroupLinkDto>> AssignModifierGroupAsync(AssignModifierGroupRequest request, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.PostAsync<AssignModifierGroupRequest, MenuItemModifierGroupLinkDto>(BaseUrl, request, cancellationToken));

    /// <summary>Update modifier group link settings</summary>
    public Task<Result<MenuItemModifierGroupLinkDto>> UpdateLinkAsync(Guid id, UpdateModifierGroupLinkRequest request, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.PutAsync<UpdateModifierGroupLinkRequest, MenuItemModifierGroupLinkDto>($"{BaseUrl}/{id}", request, cancellationToken));

    /// <summary>Remove a modifier group from a menu item</summary>
    public Task<Result<bool>> RemoveLinkAsync(Guid id, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));

    /// <summary>Get modifier group link by ID</summary>
    public Task<Result<MenuItemModifierGroupLinkDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<MenuItemModifierGroupLinkDto>($"{BaseUrl}/{id}", null, cancellationToken));

    /// <summary>Get modifier group links for a menu item</summary>
    public Task<Result<List<MenuItemModifierGroupLinkDto>>> GetByMenuItemAsync(Guid menuItemId, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierGroupLinkDto>>($"{BaseUrl}/menu-item/{menuItemId}", null, cancellationToken));

    /// <summary>Get modifier group links for a modifier group</summary>
    public Task<Result<List<MenuItemModifierGroupLinkDto>>> GetByModifierGroupAsync(Guid modifierGroupId, CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierGroupLinkDto>>($"{BaseUrl}/modifier-group/{modifierGroupId}", null, cancellationToken));

    /// <summary>Get detailed modifier groups and modifiers for a menu item</summary>
    public Task<Result<List<MenuItemModifierGroupDetailDto>>> GetModifierDetailsForMenuItemAsync(
        Guid menuItemId,
        CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<List<MenuItemModifierGroupDetailDto>>($"{BaseUrl}/menu-item/{menuItemId}/details", null, cancellationToken));
}
