/*
 * Extends the generic supplier entity client with a filtered paged listing and an activation
 * toggle.
 */
using WelbeRa.Shared.Contracts.Enums.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.Suppliers;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// API client for supplier operations.
/// </summary>
public interface ISupplierClient : IEntityClient<SupplierDto, CreateSupplierRequest, UpdateSupplierRequest>
{
    /// <summary>
    /// Defaults ask for page 1 of 20, sorted by name ascending, with no type or tenant value
    /// passed.
    /// </summary>
    Task<Result<PaginatedList<SupplierDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "name",
        bool sortDescending = false,
        string? tenantId = null,
        SupplierType? supplierType = null,
        CancellationToken cancellationToken = default);
    /// <summary>
    /// The activate flag chooses between activating and deactivating the supplier.
    /// </summary>
    Task<Result<bool>> ActivateAsync(Guid id, bool activate, CancellationToken cancellationToken = default);
}
