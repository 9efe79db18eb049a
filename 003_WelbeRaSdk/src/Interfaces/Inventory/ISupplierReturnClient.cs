using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.SupplierReturns;

namespace WelbeRa.Sdk.Interfaces.Inventory;

/// <summary>
/// Interface for supplier return API operations.
/// </summary>
public interface ISupplierReturnClient
{
    /// <summary>
    /// Creates a new supplier return (RMA).
    /// </summary>
    Task<Result<SupplierReturnDto>> CreateAsync(CreateSupplierReturnRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an existing supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> UpdateAsync(Guid id, UpdateSupplierReturnRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a supplier return by ID.
    /// </summary>
    Task<Result<SupplierReturnDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a paginated list of supplier returns.
    /// </summary>
    Task<Result<PaginatedList<SupplierReturnDto>>> GetListAsync(SupplierReturnFilterRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets supplier returns by status.
    /// </summary>
    Task<Result<IEnumerable<SupplierReturnDto>>> GetByStatusAsync(int status, CancellationToken cancellationToken = default);

    /// <summary>
    /// Submits a supplier return for approval.
    /// </summary>
    Task<Result<SupplierReturnDto>> SubmitAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Approves a supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> ApproveAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Rejects a supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> RejectAsync(Guid id, RejectSupplierReturnRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Marks a supplier return as shipped.
    /// </summary>
    Task<Result<SupplierReturnDto>> ShipAsync(Guid id, ShipSupplierReturnRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Marks a supplier return as completed (credit received).
    /// </summary>
    Task<Result<SupplierReturnDto>> CompleteAsync(Guid id, CompleteSupplierReturnRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> CancelAsync(Guid id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Adds an item to a supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> AddItemAsync(Guid supplierReturnId, CreateSupplierReturnItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates an item in a supplier return.
    /// </summary>
    Task<Result<SupplierReturnDto>> UpdateItemAsync(Guid supplierReturnId, Guid itemId, UpdateSupplierReturnItemRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Removes an item from a supplier return.
    /// </summary>
    Task<Result<bool>> RemoveItemAsync(Guid supplierReturnId, Guid itemId, CancellationToken cancellationToken = default);
}
