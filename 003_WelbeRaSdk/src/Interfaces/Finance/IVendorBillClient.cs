using WelbeRa.Shared.Contracts.Enums.Finance;
using WelbeRa.Shared.Models.Common;
using Contracts = WelbeRa.Shared.Models.Finance.VendorBills;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for vendor bill management operations.
/// </summary>
public interface IVendorBillClient :
    WelbeRa.Sdk.Interfaces.IEntityClient<Contracts.VendorBillDto, Contracts.CreateVendorBillRequest, Contracts.UpdateVendorBillRequest>
{
    /// <summary>
    /// Gets all vendor bills with optional filtering.
    /// </summary>
    Task<Result<IEnumerable<Contracts.VendorBillSummaryDto>>> GetAllAsync(
        InvoiceStatus? status = null,
        Guid? supplierId = null,
        DateTime? fromDate = null,
        DateTime? toDate = null,
        bool? isPosted = null,
        bool overdueOnly = false,
        int? daysUntilDue = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a vendor bill by ID.
    /// </summary>
    Task<Result<Contracts.VendorBillDto>> GetByIdAsync(
        Guid id,
        bool includePayments,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Posts a vendor bill to the ledger.
    /// </summary>
    Task<Result<Contracts.VendorBillDto>> PostAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Makes a payment against a vendor bill.
    /// </summary>
    Task<Result<Contracts.VendorBillPaymentDto>> PayAsync(
        Guid id,
        Contracts.CreateVendorBillPaymentRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets supplier balances.
    /// </summary>
    Task<Result<List<Contracts.SupplierBalanceDto>>> GetSupplierBalancesAsync(
        IEnumerable<Guid> supplierIds,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets supplier statement (vendor bills and supplier credit notes in one list).
    /// </summary>
    Task<Result<Contracts.SupplierStatementDto>> GetSupplierStatementAsync(
        Guid supplierId,
        DateTime? fromDate = null,
        DateTime? toDate = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a supplier opening balance as a single vendor bill.
    /// </summary>
    Task<Result<Contracts.VendorBillDto>> RecordOpeningBalanceAsync(
        Contracts.RecordSupplierOpeningBalanceRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Pays multiple vendor bills in a single batch operation.
    /// </summary>
    Task<Result<Contracts.BatchVendorBillPaymentResultDto>> PayBatchAsync(
        Contracts.BatchVendorBillPaymentRequest request,
        CancellationToken cancellationToken = default);
}
