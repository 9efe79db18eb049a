/*
 * Declares branch-scoped developer operations that clear data, seed sample records of many kinds
 * and reset seeded reference data. Every method takes the branch id and a cancellation token and
 * returns a plain bool. Unlike the other clients, there is no Result wrapper, so a caller sees
 * only success or failure with no error detail. The members fall into two groups: general seeding,
 * clearing and resets first, then a separate group for menu and inventory data.
 */
namespace WelbeRa.Sdk.Interfaces.Dev;

public interface IDevToolsClient
{
    /// <summary>
    /// There are two clearing calls: one for today's data and one for all data of the branch.
    /// </summary>
    Task<bool> ClearTodayDataAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ClearAllDataAsync(Guid branchId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Unclosed-day and closed-day seeding are separate calls, and both take only the branch id.
    /// </summary>
    Task<bool> SeedUnclosedDayAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedClosedDayAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedAllAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedSuppliersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedBatchesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedOpeningStockAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedModifierGroupsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedCustomersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedSampleOrdersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedShiftsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedReservationsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedPromotionsAsync(Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// RecalculateCostsAsync sits among the seeders and shares their signature, but it is named as
    /// a recalculation rather than a seed.
    /// </summary>
    Task<bool> RecalculateCostsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedKitchenStationsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedTablesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedCashDrawersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedExpenseCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Each Reset method here pairs with a seeder above for the same subject: kitchen stations,
    /// tables, cash drawers and expense categories.
    /// </summary>
    Task<bool> ResetKitchenStationsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetTablesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetCashDrawersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetExpenseCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Menu and inventory data have a combined seeder plus per-kind seeders. The Reset methods
    /// below cover all seven kinds seeded here: menu item categories, menu items, recipes, product
    /// categories, inventory products, manufacturers and packaging configurations.
    /// </summary>
    Task<bool> SeedMenuAllAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedProductCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedManufacturersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedInventoryProductsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedPackagingConfigurationsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedMenuItemCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedMenuItemsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> SeedRecipesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetMenuItemCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetMenuItemsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetRecipesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetProductCategoriesAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetInventoryProductsAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetManufacturersAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<bool> ResetPackagingConfigurationsAsync(Guid branchId, CancellationToken cancellationToken = default);
}
