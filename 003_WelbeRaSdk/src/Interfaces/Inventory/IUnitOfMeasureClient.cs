using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for Unit of Measure management endpoints.
/// </summary>
public interface IUnitOfMeasureClient : IEntityClient<UnitOfMeasureDto, CreateUnitOfMeasureRequest, UpdateUnitOfMeasureRequest>
{
    /// <summary>
    /// Gets a unit of measure by its code.
    /// </summary>
    Task<Result<UnitOfMeasureDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the base unit.
    /// </summary>
    Task<Result<UnitOfMeasureDto>> GetBaseUnitAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a paginated list of units of measure with filtering.
    /// </summary>
    Task<Result<PaginatedList<UnitOfMeasureDto>>> GetPagedListAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        string sortBy = "name",
        bool sortDescending = false,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets a unit of measure as the base unit for its category.
    /// </summary>
    Task<Result<bool>> SetAsBaseAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates a unit of measure.
    /// </summary>
    Task<Result<bool>> UpdateAsync(Guid id, UpdateUnitOfMeasureRequest request, CancellationToken cancellationToken = default);
}
