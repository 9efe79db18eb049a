using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasureConversions;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for Unit of Measure Conversion management endpoints.
/// </summary>
public interface IUnitOfMeasureConversionClient : IEntityClient<UnitOfMeasureConversionDto, CreateUnitOfMeasureConversionRequest, UpdateUnitOfMeasureConversionRequest>
{
    /// <summary>
    /// Gets paginated conversions with filtering.
    /// </summary>
    Task<Result<PaginatedList<UnitOfMeasureConversionDto>>> GetAllAsync(
        Guid? fromUnitId = null,
        Guid? toUnitId = null,
        int pageNumber = 1,
        int pageSize = 10,
        bool sortDescending = false,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Converts a value from one unit to another.
    /// </summary>
    Task<Result<decimal>> ConvertValueAsync(ConvertValueRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Updates a conversion. Only success or failure comes back, not the updated conversion, so
    /// fetch it again to see the stored values.
    /// </summary>
    Task<Result<bool>> UpdateAsync(Guid id, UpdateUnitOfMeasureConversionRequest request, CancellationToken cancellationToken = default);
}
