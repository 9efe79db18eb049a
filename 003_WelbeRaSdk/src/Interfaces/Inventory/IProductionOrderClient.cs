/*
 * Declares calls for production orders: a filtered paged list, a lookup, create, complete and
 * cancel, and a summary over an optional date range and warehouse, each wrapped in a Result.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.ProductionOrders;
using WelbeRa.Sdk.Services;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Interfaces.Inventory;

public interface IProductionOrderClient
{
    /// <summary>
    /// By default this returns page 1 of 20, sorted by producedOn in descending order, with an
    /// empty search term. The recipe, warehouse, status and UTC date bounds are optional and
    /// default to null.
    /// </summary>
    Task<Result<PaginatedList<ProductionOrderDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "producedOn",
        bool sortDescending = true,
        Guid? recipeId = null,
        Guid? warehouseId = null,
        ProductionOrderStatus? status = null,
        DateTime? fromUtc = null,
        DateTime? toUtc = null,
        CancellationToken cancellationToken = default);

    Task<Result<ProductionOrderDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<ProductionOrderDto>> CreateAsync(CreateProductionOrderRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Complete requires a request body, whereas cancel takes only the order id.
    /// </summary>
    Task<Result<ProductionOrderDto>> CompleteAsync(Guid id, CompleteProductionOrderRequest request, CancellationToken cancellationToken = default);
    Task<Result<ProductionOrderDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Returns one summary DTO rather than a page, and all three filters are optional.
    /// </summary>
    Task<Result<ProductionSummaryDto>> GetSummaryAsync(
        DateTime? fromUtc = null,
        DateTime? toUtc = null,
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default);
}
