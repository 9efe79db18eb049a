using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS;
using WelbeRa.Shared.Models.POS.MenuItemCategories;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItems;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// The POS menu held locally for offline use: categories, menu items, and the
/// modifier groups each item offers.
///
/// Caching the three lists alone would not be enough to work offline – a cashier
/// could see products but not their modifiers. So the bundle a service needs is
/// cached as one piece and served out of the local database when the API cannot
/// be reached.
///
/// The bundle is refreshed only when the menu has changed on the server, checked
/// with the version endpoint. When there is no menu at all yet – the first run on
/// a device – one is always downloaded.
/// </summary>
public class MenuCacheService
{
    /// <summary>
    /// Page size for the item and category downloads; the loops below read pages until the total is
    /// reached.
    /// </summary>
    private const int PageSize = 100;

    private readonly IServiceProvider _services;
    private readonly OfflineSnapshotStore _store;
    private readonly ConnectivityService _connectivity;
    private readonly ILogger<MenuCacheService> _logger;

    public MenuCacheService(
        IServiceProvider services,
        OfflineSnapshotStore store,
        ConnectivityService connectivity,
        ILogger<MenuCacheService> logger)
    {
        _services = services;
        _store = store;
        _connectivity = connectivity;
        _logger = logger;
    }

    /// <summary>
    /// The order types the POS screen can be in. More than one can be offline at
    /// a time, so each has its own stored menu.
    /// </summary>
    public static readonly IReadOnlyList<OrderType> PosOrderTypes =
        [OrderType.DineIn, OrderType.TakeAway, OrderType.Delivery];

    /// <summary>
    /// The stored menu for this device and service type, or null when none has
    /// been downloaded yet.
    /// </summary>
    public async Task<MenuPayload?> GetCachedAsync(Guid branchId, OrderType orderType)
    {
        // One snapshot per branch and service type, so refreshing one service type never
        // overwrites another's menu.
        var stored = await _store.GetAsync<StoredMenu>(SnapshotKeys.Menu(branchId, orderType));
        // The stored version is handed back as LastChangedAt, which is what the refresh methods
        // compare with the server stamp.
        return stored is null ? null : ToPayload(stored.Value, stored.ConfirmedAt, stored.Version, fromCache: true);
    }

    /// <summary>
    /// The cached menu, re-downloaded when the server reports a change.
    ///
    /// When the network cannot be reached, or the server says nothing has
    /// changed, the stored copy is returned unchanged.
    /// </summary>
    public async Task<MenuPayload?> RefreshIfChangedAsync(Guid branchId, OrderType orderType)
    {
        var cached = await GetCachedAsync(branchId, orderType);

        // With the API unreachable no request is attempted; a device that has never downloaded a
        // menu gets null.
        if (!_connectivity.IsApiReachable)
            return cached;

        DateTime? serverStamp;
        try
        {
            serverStamp = await GetServerVersionAsync();
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "Menu version check failed; keeping the stored menu");
            return cached;
        }

        // Skipping the download needs both a stored menu and an equal stamp. A null server stamp
        // equals a stored null version, so a branch with no recorded changes keeps its stored
        // copy; with nothing stored, a menu is always downloaded.
        if (cached is not null && cached.LastChangedAt == serverStamp)
            return cached;

        try
        {
            return await RefreshAsync(branchId, orderType, serverStamp);
        }
        catch (Exception) when (cached is not null)
        {
            // A changed menu was found but could not be downloaded. Serving the
            // older menu is better than failing while the cashier is online.
            return cached;
        }
    }

    /// <summary>
    /// Keeps the stored menus up to date after changes made while offline have
    /// been uploaded – a product added offline has to reach this device too.
    ///
    /// One version check covers every service type.
    /// </summary>
    public async Task RefreshAllIfChangedAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        if (!_connectivity.IsApiReachable)
            return;

        // Unlike the single-type refresh, a failed version check or download is not caught here
        // and reaches the caller. Service types refreshed before the failure keep their new
        // copies.
        var serverStamp = await GetServerVersionAsync();

        foreach (var orderType in PosOrderTypes)
        {
            // Cancellation is checked only between service types; a download already started runs
            // to the end and is saved.
            cancellationToken.ThrowIfCancellationRequested();

            var cached = await GetCachedAsync(branchId, orderType);
            if (cached is not null && cached.LastChangedAt == serverStamp)
                continue;

            await RefreshAsync(branchId, orderType, serverStamp);
        }
    }

    /// <summary>
    /// Downloads the menu for a service type and stores it.
    /// </summary>
    /// <param name="branchId">The branch served on this device.</param>
    /// <param name="orderType">The service type – each has its own menu.</param>
    /// <param name="knownServerStamp">The server version already fetched by the
    /// caller, to avoid asking twice; fetched here when omitted.</param>
    public async Task<MenuPayload> RefreshAsync(Guid branchId, OrderType orderType, DateTime? knownServerStamp = null)
    {
        using var scope = _services.CreateScope();
        var menuItemClient = scope.ServiceProvider.GetRequiredService<IMenuItemClient>();
        var categoryClient = scope.ServiceProvider.GetRequiredService<IMenuItemCategoryClient>();
        var modifierClient = scope.ServiceProvider.GetRequiredService<IMenuItemModifierClient>();

        // Passing the caller's stamp means the stored version is the one the skip check compared
        // against, so a menu that changes during the download is seen as changed on the next check
        // rather than marked as current.
        var stamp = knownServerStamp ?? await GetServerVersionAsync();

        var categoriesTask = FetchCategoriesAsync(categoryClient);
        var itemsTask = FetchItemsAsync(menuItemClient, orderType);
        // Modifier groups are filtered by context on the backend: the POS menu
        // call returns the groups shown while serving in the shop.
        var modifiersTask = modifierClient.GetPosMenuAsync(orderType);

        // All three requests run at once on clients from the same scope. The scope is disposed
        // only when this method returns, after every request has finished.
        await Task.WhenAll(categoriesTask, itemsTask, modifiersTask);

        // Reading Result is safe after WhenAll because every task has completed. A failed item or
        // category fetch has already thrown from WhenAll before this line.
        var modifiers = modifiersTask.Result;
        if (!modifiers.IsSuccess || modifiers.Data is null)
            throw new InvalidOperationException(modifiers.Errors?.FirstOrDefault() ?? "Failed to load menu modifiers");

        var menu = new StoredMenu
        {
            Items = itemsTask.Result.OrderBy(m => m.DisplayOrder).ToList(),
            Categories = categoriesTask.Result.OrderBy(c => c.DisplayOrder).ToList(),
            Modifiers = modifiers.Data,
        };

        // Nothing is saved unless all three lists were fetched, so a stored menu never mixes a new
        // item list with old modifiers.
        var stored = await _store.SaveAsync(SnapshotKeys.Menu(branchId, orderType), menu, stamp);

        return ToPayload(menu, stored.ConfirmedAt, stamp, fromCache: false);
    }

    private static async Task<List<MenuItemDto>> FetchItemsAsync(
        IMenuItemClient client, OrderType orderType)
    {
        var items = new List<MenuItemDto>();
        var page = 1;

        while (true)
        {
            // Only the items of this service type.
            var result = await client.GetAllAsync(
                page,
                PageSize,
                null,
                null,
                false,
                null,
                null,
                null,
                false,
                orderType);

            if (!result.IsSuccess || result.Data?.Items is null)
                throw new InvalidOperationException(result.Errors?.FirstOrDefault() ?? "Failed to load menu items");

            items.AddRange(result.Data.Items);

            // Paging stops on an empty page as well as on reaching TotalCount, so a total that
            // grows or is misreported cannot loop forever. With 250 items and pages of 100, three
            // pages are read and the third ends the loop at 250.
            if (result.Data.Items.Count == 0 || items.Count >= result.Data.TotalCount)
                return items;

            page++;
        }
    }

    private static async Task<List<MenuItemCategoryDto>> FetchCategoriesAsync(IMenuItemCategoryClient client)
    {
        var categories = new List<MenuItemCategoryDto>();
        var page = 1;

        while (true)
        {
            // Only active categories: a deactivated one is hidden from the menu,
            // so its items have nowhere to be reached from offline.
            var result = await client.GetAllAsync(new MenuItemCategoryFilterRequest
            {
                PageNumber = page,
                PageSize = PageSize,
                IsActive = true,
            });

            if (!result.IsSuccess || result.Data?.Items is null)
                throw new InvalidOperationException(result.Errors?.FirstOrDefault() ?? "Failed to load menu categories");

            categories.AddRange(result.Data.Items);

            // Same stopping rule as the item fetch; an empty page ends paging even if TotalCount
            // claims more.
            if (result.Data.Items.Count == 0 || categories.Count >= result.Data.TotalCount)
                return categories;

            page++;
        }
    }

    /// <summary>
    /// The latest change to the stored menu data, or null when nothing has been
    /// recorded yet.
    /// </summary>
    private async Task<DateTime?> GetServerVersionAsync()
    {
        using var scope = _services.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<IMenuItemClient>();

        var result = await client.GetVersionAsync();

        if (!result.IsSuccess)
            throw new InvalidOperationException(result.Errors?.FirstOrDefault() ?? "Failed to fetch menu version");

        // A successful reply without data gives null, which the callers treat as a version like
        // any other.
        return result.Data?.LastChangedAt;
    }

    /// <summary>
    /// ToDictionary throws on a repeated MenuItemId, so the stored modifier list holds at most one
    /// entry per item, or reading the menu fails.
    /// </summary>
    private static MenuPayload ToPayload(StoredMenu menu, DateTime confirmedAt, DateTime? version, bool fromCache)
        => new(
            ItemsInActiveCategories(menu),
            menu.Categories,
            menu.Modifiers.ToDictionary(m => m.MenuItemId, m => m.Groups),
            confirmedAt,
            version,
            fromCache);

    /// <summary>
    /// Items whose category is stored. An item left in a category that is no
    /// longer active has no tab to be displayed under, so it is hidden.
    /// </summary>
    internal static List<MenuItemDto> ItemsInActiveCategories(StoredMenu menu)
    {
        // The stored categories are only the active ones, so an item whose category was
        // deactivated after being cached under it drops out here without a new download.
        var active = menu.Categories.Select(c => c.Id).ToHashSet();

        return menu.Items.Where(i => active.Contains(i.CategoryId)).ToList();
    }

    /// <summary>What is stored for this device, for one service type.</summary>
    internal sealed class StoredMenu
    {
        public List<MenuItemDto> Items { get; set; } = [];
        public List<MenuItemCategoryDto> Categories { get; set; } = [];
        public List<MenuItemModifierGroupsDto> Modifiers { get; set; } = [];
    }
}

/// <summary>
/// The price charged for menu items and modifiers, offline as well as on.
/// </summary>
public static class MenuPricing
{
    /// <summary>The price a menu item is charged – EffectivePrice where one was
    /// set, Price otherwise.</summary>
    public static decimal ListPrice(this MenuItemDto item) => item.EffectivePrice ?? item.Price;

    /// <summary>The adjustment a modifier actually charges – EffectivePriceAdjustment
    /// where one was set, PriceAdjustment otherwise.</summary>
    public static decimal ChargedAdjustment(this MenuItemModifierDto modifier)
        => modifier.EffectivePriceAdjustment ?? modifier.PriceAdjustment;
}

/// <summary>
/// A menu as the POS screen uses it: items, categories and, per item, the
/// modifier groups it offers while serving in the shop.
/// </summary>
/// <param name="Items">Items shown while serving in the shop – restricted to
/// items in a stored category.</param>
/// <param name="Categories">Active categories, ordered by display order.</param>
/// <param name="ModifiersByItem">Modifier groups keyed by the item they belong to.</param>
/// <param name="FetchedAt">When the device downloaded this menu.</param>
/// <param name="LastChangedAt">The server's version of the menu this came from,
/// or null when none has been recorded.</param>
/// <param name="FromCache">True when served from the local database.</param>
public sealed record MenuPayload(
    List<MenuItemDto> Items,
    List<MenuItemCategoryDto> Categories,
    IReadOnlyDictionary<Guid, List<MenuItemModifierGroupDetailDto>> ModifiersByItem,
    DateTime FetchedAt,
    DateTime? LastChangedAt,
    bool FromCache)
{
    /// <summary>The modifier groups offered for an item – empty when it has none.</summary>
    public List<MenuItemModifierGroupDetailDto> ModifiersFor(Guid menuItemId)
        => ModifiersByItem.TryGetValue(menuItemId, out var groups) ? groups : [];

    /// <summary>The item with this id, when it is part of the menu.</summary>
    public MenuItemDto? Find(Guid menuItemId) => Items.FirstOrDefault(i => i.Id == menuItemId);
}
