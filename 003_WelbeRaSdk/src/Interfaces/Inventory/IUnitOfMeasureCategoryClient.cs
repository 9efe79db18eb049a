using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.UnitOfMeasures;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client interface for Unit of Measure Category management endpoints.
/// </summary>
public interface IUnitOfMeasureCategoryClient
{
    /// <summary>
    /// Gets all UoM categories for the tenant.
    /// </summary>
    Task<Result<List<UnitOfMeasureCategoryDto>>> GetCategories(string? tenantId = null, CancellationToken cancellationToken = default);
}
