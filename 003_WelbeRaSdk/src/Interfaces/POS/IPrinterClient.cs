/*
 * Extends the generic entity client for printers with a filtered, paged listing, lookups by branch
 * and type, default-printer selection and a connection test.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPrinterClient : IEntityClient<PrinterDto, CreatePrinterRequest, UpdatePrinterRequest>
{
    /// <summary>
    /// Paging defaults to page 1 with 20 items per page. searchTerm, branchId, printerType,
    /// isActive and sortBy default to null, and sortDescending defaults to false.
    /// </summary>
    Task<Result<PaginatedList<PrinterDto>>> GetAllAsync(
        int pageNumber = 1, int pageSize = 20, string? searchTerm = null,
        Guid? branchId = null, PrinterType? printerType = null, bool? isActive = null,
        string? sortBy = null, bool sortDescending = false,
        CancellationToken cancellationToken = default);
    Task<Result<List<PrinterDto>>> GetByBranchAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<Result<List<PrinterDto>>> GetActiveByBranchAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<Result<List<PrinterDto>>> GetByTypeAsync(PrinterType printerType, Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// The result type is nullable, so a successful Result may carry no printer for that type and
    /// branch.
    /// </summary>
    Task<Result<PrinterDto?>> GetDefaultAsync(PrinterType printerType, Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Takes only the printer id, with no printer type or branch, so those come from the printer
    /// record identified by the id.
    /// </summary>
    Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<bool>> TestConnectionAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Unlike GetByBranchAsync and GetActiveByBranchAsync, this call takes no branch id.
    /// </summary>
    Task<Result<List<PrinterDto>>> GetBranchPrintersAsync(CancellationToken cancellationToken = default);
}
