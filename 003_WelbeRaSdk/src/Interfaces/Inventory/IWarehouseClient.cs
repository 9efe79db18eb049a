/*
 * Extends the generic warehouse entity client with lookup by code, reading and setting a default
 * warehouse, and a filtered paged listing.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Warehouses;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for Warehouse management endpoints.
/// </summary>
public interface IWarehouseClient : IEntityClient<WarehouseDto, CreateWarehouseRequest, UpdateWarehouseRequest>
{
    Task<Result<WarehouseDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default);
    Task<Result<WarehouseDto>> GetDefaultAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Defaults ask for page 1 of 20 sorted by name ascending; isActive and tenantId are nullable,
    /// so callers can leave them out.
    /// </summary>
    Task<Result<PaginatedList<WarehouseDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// Sets the default warehouse that GetDefaultAsync reads.
    /// </summary>
    Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default);
}
