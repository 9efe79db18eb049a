/*
 * Adds an active-section lookup and a paged, filterable listing to the generic entity client for
 * table sections, with results wrapped in Result.
 */
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Tables;

namespace WelbeRa.Sdk.Interfaces.POS.Tables;

public interface ITableSectionClient : IEntityClient<TableSectionDto, CreateTableSectionRequest, UpdateTableSectionRequest>
{
    Task<Result<List<TableSectionDto>>> GetActiveAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// The defaults match the table listing: page 1, size 20, ascending order.
    /// </summary>
    Task<Result<PaginatedList<TableSectionDto>>> GetAllAsync(int pageNumber = 1, int pageSize = 20, string? searchTerm = null, bool? isActive = null, string? sortBy = null, bool sortDescending = false, CancellationToken cancellationToken = default);
}
