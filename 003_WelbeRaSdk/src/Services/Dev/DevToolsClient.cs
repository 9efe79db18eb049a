/*
 * Sends development-only maintenance commands for one branch to the server, with each method
 * posting an empty anonymous object as the body to its own route under api/dev/branch/{branchId}.
 * The methods share only the injected API client and the base path, keep no other state and need
 * no call order among themselves. Any ordering between seeding or reset steps is decided by the
 * server, and nothing here enforces one. Each method awaits the post, discards the response and
 * then returns true, so failures reach the caller only through the awaited post itself.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Dev;

namespace WelbeRa.Sdk.Services.Dev;

public class DevToolsClient : BaseSdkClient, IDevToolsClient
{
    /// <summary>
    /// One client instance serves every request, and the constructor rejects null so the methods
    /// can use it without checks.
    /// </summary>
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Every route is built as BaseUrl, then "/branch/", the branch id and an action segment; for
    /// example, SeedTablesAsync builds "api/dev/branch/{id}/seed-tables", with the Guid written in
    /// its default hyphenated 36-character form.
    /// </summary>
    private const string BaseUrl = "api/dev";

    /// <summary>
    /// Throws ArgumentNullException at construction when no client is given, instead of failing
    /// later at the first request.
    /// </summary>
    public DevToolsClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// The branch id is not checked here, so Guid.Empty is sent as is, and the server decides how
    /// to answer it.
    /// </summary>
    public async Task<bool> ClearTodayDataAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        // The empty anonymous object is the request body, and the object-typed response is awaited
        // only so the method waits for completion; it is then dropped.
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/clear-today", new { });
        // Reached only after the post completes without throwing, so true means the request
        // finished, not that any data changed.
        return true;
    }

    /// <summary>
    /// Has the same shape as ClearTodayDataAsync but targets the clear-all route; the wider scope
    /// is decided by the server, not by anything sent here.
    /// </summary>
    public async Task<bool> ClearAllDataAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/clear-all", new { });
        return true;
    }

    /// <summary>
    /// SeedUnclosedDayAsync and SeedClosedDayAsync differ only in the route segment; no day, date
    /// or flag travels in the body.
    /// </summary>
    public async Task<bool> SeedUnclosedDayAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-unclosed-day", new { });
        return true;
    }

    public async Task<bool> SeedClosedDayAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-closed-day", new { });
        return true;
    }

    /// <summary>
    /// Makes a single request to seed-all and calls none of the other seed methods in this class.
    /// </summary>
    public async Task<bool> SeedAllAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-all", new { });
        return true;
    }

    /// <summary>
    /// The per-area seed methods from here on differ only in their route segment, so adding a new
    /// area means copying one method and changing the segment.
    /// </summary>
    public async Task<bool> SeedSuppliersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-suppliers", new { });
        return true;
    }

    public async Task<bool> SeedBatchesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-batches", new { });
        return true;
    }

    public async Task<bool> SeedOpeningStockAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-opening-stock", new { });
        return true;
    }

    public async Task<bool> SeedModifierGroupsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-modifier-groups", new { });
        return true;
    }

    public async Task<bool> SeedCustomersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-customers", new { });
        return true;
    }

    public async Task<bool> SeedSampleOrdersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-sample-orders", new { });
        return true;
    }

    public async Task<bool> SeedShiftsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-shifts", new { });
        return true;
    }

    public async Task<bool> SeedReservationsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-reservations", new { });
        return true;
    }

    public async Task<bool> SeedPromotionsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-promotions", new { });
        return true;
    }

    /// <summary>
    /// The route segment is seed-recalculate-costs, which does not match the method name, so a
    /// server route rename must be matched here by the full segment.
    /// </summary>
    public async Task<bool> RecalculateCostsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-recalculate-costs", new { });
        return true;
    }

    /// <summary>
    /// Kitchen stations, tables, cash drawers and expense categories each have a separate seed
    /// route and reset route, and no reset is sent automatically before a seed.
    /// </summary>
    public async Task<bool> SeedKitchenStationsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-kitchen-stations", new { });
        return true;
    }

    public async Task<bool> SeedTablesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-tables", new { });
        return true;
    }

    public async Task<bool> SeedCashDrawersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-cash-drawers", new { });
        return true;
    }

    public async Task<bool> SeedExpenseCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-expense-categories", new { });
        return true;
    }

    /// <summary>
    /// Reset routes follow the same pattern with the reset- prefix, and any pairing with the
    /// matching seed route exists only on the server.
    /// </summary>
    public async Task<bool> ResetKitchenStationsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-kitchen-stations", new { });
        return true;
    }

    public async Task<bool> ResetTablesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-tables", new { });
        return true;
    }

    public async Task<bool> ResetCashDrawersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-cash-drawers", new { });
        return true;
    }

    public async Task<bool> ResetExpenseCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-expense-categories", new { });
        return true;
    }

    /// <summary>
    /// Sends one request to seed-menu-all and does not chain SeedProductCategoriesAsync,
    /// SeedMenuItemsAsync or the other menu seeding methods below.
    /// </summary>
    public async Task<bool> SeedMenuAllAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-menu-all", new { });
        return true;
    }

    public async Task<bool> SeedProductCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-product-categories", new { });
        return true;
    }

    public async Task<bool> SeedManufacturersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-manufacturers", new { });
        return true;
    }

    public async Task<bool> SeedInventoryProductsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-inventory-products", new { });
        return true;
    }

    public async Task<bool> SeedPackagingConfigurationsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-packaging-configurations", new { });
        return true;
    }

    public async Task<bool> SeedMenuItemCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-menu-item-categories", new { });
        return true;
    }

    /// <summary>
    /// Each menu seed call is independent, so a caller that needs categories before items must
    /// await the calls in that order itself.
    /// </summary>
    public async Task<bool> SeedMenuItemsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-menu-items", new { });
        return true;
    }

    public async Task<bool> SeedRecipesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/seed-recipes", new { });
        return true;
    }

    /// <summary>
    /// The menu and inventory reset methods below mirror the seed methods above one route segment
    /// at a time.
    /// </summary>
    public async Task<bool> ResetMenuItemCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-menu-item-categories", new { });
        return true;
    }

    public async Task<bool> ResetMenuItemsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-menu-items", new { });
        return true;
    }

    public async Task<bool> ResetRecipesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-recipes", new { });
        return true;
    }

    public async Task<bool> ResetProductCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-product-categories", new { });
        return true;
    }

    public async Task<bool> ResetInventoryProductsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-inventory-products", new { });
        return true;
    }

    public async Task<bool> ResetManufacturersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-manufacturers", new { });
        return true;
    }

    /// <summary>
    /// This is the last of the reset group and, like every method here, returns true once the post
    /// to its route completes.
    /// </summary>
    public async Task<bool> ResetPackagingConfigurationsAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        await _apiClient.PostAsync<object, object>($"{BaseUrl}/branch/{branchId}/reset-packaging-configurations", new { });
        return true;
    }
}
