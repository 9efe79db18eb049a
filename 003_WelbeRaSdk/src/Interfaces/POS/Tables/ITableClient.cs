/*
 * Declares the table operations an SDK client offers beyond the generic entity client: lookups by
 * section and by merge group, a filtered paged listing, status updates, and merging or unmerging
 * tables. Every call returns a Result wrapper and takes an optional cancellation token.
 */
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Tables;

namespace WelbeRa.Sdk.Interfaces.POS.Tables;

public interface ITableClient : IEntityClient<TableDto, CreateTableRequest, UpdateTableRequest>
{
    Task<Result<List<TableDto>>> GetBySectionAsync(Guid sectionId, CancellationToken cancellationToken = default);
    Task<Result<List<TableDto>>> GetMergedTablesAsync(Guid tableId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Pages start at 1 with 20 items by default. Each filter defaults to null, and sortDescending
    /// defaults to false.
    /// </summary>
    Task<Result<PaginatedList<TableDto>>> GetAllAsync(int pageNumber = 1, int pageSize = 20, string? searchTerm = null, Guid? sectionId = null, string? status = null, bool? isReservable = null, string? sortBy = null, bool sortDescending = false, CancellationToken cancellationToken = default);
    Task<Result<bool>> UpdateStatusAsync(Guid id, UpdateTableStatusRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> MergeTablesAsync(MergeTablesRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> UnmergeTablesAsync(Guid id, CancellationToken cancellationToken = default);
}
