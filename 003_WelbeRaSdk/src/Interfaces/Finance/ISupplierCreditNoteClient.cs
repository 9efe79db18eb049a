using WelbeRa.Shared.Models.Common;
using Contracts = WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for supplier credit note management operations.
/// </summary>
public interface ISupplierCreditNoteClient :
    IEntityClient<Contracts.SupplierCreditNoteDto, Contracts.CreateSupplierCreditNoteRequest, Contracts.UpdateSupplierCreditNoteRequest>
{
    /// <summary>
    /// Gets all supplier credit notes.
    /// </summary>
    Task<Result<IEnumerable<Contracts.SupplierCreditNoteDto>>> GetAllAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets allocatable bills for a supplier.
    /// </summary>
    Task<Result<IEnumerable<Contracts.AllocatableBillDto>>> GetAllocatableBillsAsync(
        Guid supplierId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Allocates a supplier credit note to bills.
    /// </summary>
    Task<Result<Contracts.SupplierCreditNoteDto>> AllocateAsync(
        Guid id,
        Contracts.AllocateSupplierCreditNoteRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Unallocates an allocation from a supplier credit note.
    /// </summary>
    Task<Result<Contracts.SupplierCreditNoteDto>> UnallocateAsync(
        Guid id,
        Guid allocationId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Cancels a supplier credit note.
    /// </summary>
    Task<Result<Contracts.SupplierCreditNoteDto>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default);
}
