using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.PriceLists;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for Menu Items management.
/// </summary>
public interface IMenuItemClient :
    IEntityClient<MenuItemDto, CreateMenuItemRequest, UpdateMenuItemRequest>
{
    /// <summary>
    /// Gets paginated menu items with comprehensive filtering.
    /// </summary>
    /// <param name="pageNumber">Page number.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="searchTerm">Search term for name/description/SKU.</param>
    /// <param name="sortBy">Column to sort by.</param>
    /// <param name="sortDescending">Sort direction.</param>
    /// <param name="isActive">Filter by active status.</param>
    /// <param name="hasImage">Filter by image presence.</param>
    /// <param name="categoryId">Filter by category ID.</param>
    /// <param name="includeSubCategories">Include sub-categories in filter.</param>
    /// <param name="orderType">Filter by order type.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Paginated list of menu items.</returns>
    Task<Result<PaginatedList<MenuItemDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string? sortBy = null,
        bool sortDescending = false,
        bool? isActive = null,
        bool? hasImage = null,
        Guid? categoryId = null,
        bool includeSubCategories = false,
        OrderType? orderType = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Bulk creates or updates menu items from a parsed xlsx/csv file.
    /// </summary>
    /// <param name="rows">Parsed rows (chef browser side parses the Excel file).</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Per-row import result.</returns>
    Task<Result<ImportMenuItemsResult>> ImportAsync(
        List<ImportMenuItemRow> rows,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Cheap-poll endpoint clients call when app starts / regains focus.
    /// If the returned version differs from their cached one, refetch the full menu.
    /// </summary>
    Task<Result<MenuVersionDto>> GetVersionAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns the four-tier price breakdown for a menu item, naming each price list.
    /// </summary>
    Task<Result<MenuItemPricesDto>> GetPricesAsync(Guid menuItemId, CancellationToken cancellationToken = default);
}
